namespace Ralvidor.CommonData
{
    /// <summary>Page orientation of a print (PrintParameters.OrientationMode: 0 prints landscape).</summary>
    public enum EEG9PrintOrientationMode
    {
        Landscape = 0,
        Portrait = 1,
    }
}
