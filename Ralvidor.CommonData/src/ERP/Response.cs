using System;

namespace Ralvidor.CommonData.ERP
{
    /// <summary>The response a trial of an evoked-potential test expects from the subject.</summary>
    [Serializable]
    public class Response
    {
    }
}
