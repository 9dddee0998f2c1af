namespace Ralvidor.CommonData.ERP.Data
{
    /// <summary>What a stimulation run knew of its evoked-potential signal.</summary>
    public class EPSignalInfo
    {
        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
