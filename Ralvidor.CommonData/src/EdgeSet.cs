using System;
using System.Collections.Generic;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Thresholds of a graded scale, ascending by EdgeFromValue.
    /// </summary>
    [Serializable]
    public class EdgeSet : List<EdgeParameters>
    {
    }
}
