namespace Ralvidor.MSOInterop
{
	using System;

	/// <summary>
	/// Marks a class whose MergeCode properties may be merged into a Word document.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class MergeObjectAttribute : Attribute
	{
	}
}
