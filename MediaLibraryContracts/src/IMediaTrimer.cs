/*
 * Cuts a span of an input file into an output file and reports integer progress. The bounds pass
 * by ref, so an implementation can write values back.
 */
using System;

namespace MediaLibraryContracts
{
  public interface IMediaTrimer
  {
    event Action<int> ProgressChanged;

    void OnCancel();
    int Trim(string InputFile, string OutputFile, ref double LeftBound, ref double RightBound);
    int Trim(string InputFile, string OutputFile, string outFormat, ref double LeftBound, ref double RightBound);
  }
}
