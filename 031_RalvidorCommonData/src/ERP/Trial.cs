using System;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>One trial of an evoked-potential test: the stimuli presented together.</summary>
    [Serializable]
    public class Trial
    {
    }
}
