namespace Ralvidor.Hardware
{
    /// <summary>
    /// Stage of a long device operation (firmware, memory card) reported to its callback.
    /// </summary>
    public enum DeviceLongOperationStage
    {
        Init = 0,
        Initialization = 0,
        Setup = 1,
        Start = 2,
        BlockWrite = 3,
        BlockInProcess = 4,
        Complete = 5,
    }
}
