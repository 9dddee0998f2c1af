// The records program's tests load the plug-ins into this process, as the program does; a plug-in keeps
// one communication host a process, so no test collection runs beside another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
