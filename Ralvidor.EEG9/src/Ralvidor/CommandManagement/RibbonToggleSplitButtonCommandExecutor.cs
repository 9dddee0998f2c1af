/*
 * Keeps the split-button ButtonClick wiring and changes only Check, which sets Pressed. The item
 * must therefore also pass the base class's SplitButton cast.
 */
namespace Ralvidor.CommandManagement
{
    public class RibbonToggleSplitButtonCommandExecutor : RibbonSplitButtonCommandExecutor
    {
        public override void Check(object item, bool bCheck)
        {
            Ralvidor.EEG9.Controls.ToggleSplitButton btn = (Ralvidor.EEG9.Controls.ToggleSplitButton)item;
            btn.Pressed = bCheck;
        }
    }
}
