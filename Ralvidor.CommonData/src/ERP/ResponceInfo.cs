using System;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>What the subject answered in the trials of an evoked-potential test so far.</summary>
    [Serializable]
    public class ResponceInfo
    {
    }
}
