using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// A media switcher presenter playing one list of each medium.
    /// </summary>
    [Serializable]
    public class PresenterParametersFileList1 : PresenterParametersMediaSwitcher
    {
    }
}
