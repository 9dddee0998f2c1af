/*
 * Media editing operation that starts from an input file, an output file and two bounds. It
 * reports integer progress and raises a completion event, and can be cancelled through OnCancel.
 */
using System;

namespace MediaLibraryContracts
{
    public interface IMediaEditor
    {
        event Action<int> ProgressChanged;
        event Action<string, string, double, double> OperationCompleted;

        void OnCancel();
        void Start(string InputFile, string OutputFile, double LeftBound, double RightBound);
    }
}
