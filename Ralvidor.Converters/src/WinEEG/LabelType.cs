namespace Ralvidor.Converters.WinEEG
{
    /// <summary>
    /// Kinds of a WinEEG label (EEGLabel.Type) that mark where a recording begins and ends; they
    /// follow the kinds the WinEEG export writes (0 full label to 5 line and range).
    /// </summary>
    public enum LabelType : short
    {
        LABEL_BEGIN_RECORD = 6,
        LABEL_END_RECORD = 7,
    }
}
