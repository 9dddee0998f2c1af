using System;

namespace Ralvidor.CommonData
{
    /// <summary>The filters a session offers to choose from.</summary>
    [Serializable]
    public class FilterContainer
    {
    }
}
