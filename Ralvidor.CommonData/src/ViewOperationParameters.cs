namespace Ralvidor.CommonData
{
    /// <summary>
    /// A view operation with its two numbers and its object, and whether views update after it.
    /// </summary>
    public class ViewOperationParameters
    {
        public ViewOperationEx Operation;
        public long Param1;
        public long Param;
        public object Obj;
        public bool UpdatesEnabled = true;
    }
}
