namespace Ralvidor.Hardware
{
    /// <summary>
    /// Reports the progress of a long device operation (firmware, memory card); Parameter is the
    /// block count at the start and the block number while blocks go.
    /// </summary>
    public delegate void DeviceLongOperationCallBack(DeviceLongOperationStage stage, int Parameter);
}
