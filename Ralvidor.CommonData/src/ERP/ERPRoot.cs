using System;
using System.Collections.Generic;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>The header of a document's evoked-potential part: the tests run.</summary>
    [Serializable]
    public class ERPRoot : RootObject
    {
        public List<Test> Tests;
    }
}
