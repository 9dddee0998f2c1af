using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A media switcher presenter with a second (rest) list of each medium.
    /// </summary>
    [Serializable]
    public class PresenterParametersFileList2 : PresenterParametersFileList1
    {
    }
}
