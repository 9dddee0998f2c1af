using System.Runtime.CompilerServices;

// The filters and calculators are internal; the tests reach them directly.
[assembly: InternalsVisibleTo("Program.Tests")]
