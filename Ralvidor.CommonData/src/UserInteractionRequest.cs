namespace Ralvidor.CommonData
{
    /// <summary>Asks the user about an export of the given type; the answer's meaning is the caller's.</summary>
    public delegate int UserInteractionRequest(ForeignDataFileType exportType, int ParamType);
}
