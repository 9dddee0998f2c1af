using System;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>One evoked-potential test of a document.</summary>
    [Serializable]
    public class Test
    {
        public string Name;
        public System.Collections.Generic.List<Trial> Trials = new System.Collections.Generic.List<Trial>();
    }
}
