namespace Ralvidor.CommonData
{
    /// <summary>Requests that name one trend slot (the selected or the pointed one, which the keyboard's and the others' requests keep), not the whole board.</summary>
    public static class TrendRequestModeExtentions
    {
        public static bool TrendLinkRequired(this TrendRequestMode Mode)
        {
            switch (Mode)
            {
                case TrendRequestMode.GetSelected:
                case TrendRequestMode.GetPointed:
                case TrendRequestMode.GetCurrentValueSelected:
                case TrendRequestMode.GetCurrentValuePointed:
                case TrendRequestMode.KeyboardAlt:
                case TrendRequestMode.KeyboardCtrl:
                case TrendRequestMode.KeyboardShift:
                case TrendRequestMode.Others:
                    return true;
            }
            return false;
        }
    }
}
