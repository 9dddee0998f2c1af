using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings of the bar gauge with sound presenter.
    /// </summary>
    [Serializable]
    public class PresenterParametersAudioWithBar : PresenterParametersFileList2
    {
    }
}
