using System;

namespace Ralvidor.CommonData
{
    /// <summary>The settings an evoked-potential session is started with.</summary>
    [Serializable]
    public class ERPSessionParameters
    {
    }
}
