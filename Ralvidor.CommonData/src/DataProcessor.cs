namespace Ralvidor.CommonData
{
    /// <summary>The processor base under the name the processing parts derive from.</summary>
    public class DataProcessor : DataProcessorBase
    {
    }
}
