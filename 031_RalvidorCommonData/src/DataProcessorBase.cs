namespace Ralvidor.CommonData
{
    /// <summary>
    /// Root of the data processors: the resource-text hook the host links in (LinkResource) and the
    /// steps before and after processing.
    /// </summary>
    public class DataProcessorBase
    {
        /// <summary>Gives the text of a resource name; null until the host links it.</summary>
        public GetString GetResourceString;

        public virtual bool PreProcessData(bool iterated = false)
        {
            return true;
        }

        public virtual bool PostProcessData()
        {
            return true;
        }
    }
}
