/*
 * Reads colors from the current Elegant.Ui skin for panels, separators, labels and disabled toggle
 * buttons, each looked up by skin name and control state. Every method starts from a system color
 * and returns that color unchanged when the skin is not found or reading it throws. Exceptions are
 * logged as warnings and are not passed on.
 */
using Elegant.Ui;
using NLog;
using System;
using System.Drawing;

namespace Ralvidor.EEG9
{
  public static class Skin
  {
    public static Color GetPanelBackColor()
    {
      Color l_Color = SystemColors.Control;
      try
      {
        ControlSkin l_Skin;
        if (SkinManager.TryGetSkin("Panel", out l_Skin))
        {
          // Panel and separator colors come from the idle background glyph. The label and button
          // methods read the foreground color instead.
          Glyph l_Glyph = l_Skin.GetPaintInformation(ControlState.Idle).BackgroundGlyph;
          l_Color = l_Glyph.BackgroundColor;
        }

      }
      catch (Exception ex)
      {
        logger.Warn(ex);
      }
      return l_Color;
    }

    public static Color GetSeparatorBackColor()
    {
      Color l_StatusLabelBackColor = SystemColors.Control;
      try
      {
        ControlSkin l_Skin;
        if (SkinManager.TryGetSkin("Separator", out l_Skin))
        {
          Glyph l_Glyph = l_Skin.GetPaintInformation(ControlState.Idle).BackgroundGlyph;
          l_StatusLabelBackColor = l_Glyph.BackgroundColor;
        }
      }
      catch (Exception ex)
      {
        logger.Warn(ex);
      }

      return l_StatusLabelBackColor;
    }

    public static Color GetLabelFontColor()
    {
      Color l_LabelFontColor = SystemColors.ControlText;
      try
      {
        ControlSkin l_Skin;
        if (SkinManager.TryGetSkin("Label", out l_Skin))
        {
          l_LabelFontColor = l_Skin.GetPaintInformation(ControlState.Idle).ForegroundColor;
        }
      }
      catch (Exception ex)
      {
        logger.Warn(ex);
      }
      return l_LabelFontColor;
    }
    public static Color GetDisabledButtonFontColor()
    {
      Color l_LabelFontColor = SystemColors.ControlText;
      try
      {
        ControlSkin l_Skin;
        // Uses the Disabled state of the "ToggleButton.SmallImage" skin, and falls back to
        // ControlText just like labels.
        if (SkinManager.TryGetSkin("ToggleButton.SmallImage", out l_Skin))
        {
          l_LabelFontColor = l_Skin.GetPaintInformation(ControlState.Disabled).ForegroundColor;
        }
      }
      catch (Exception ex)
      {
        logger.Warn(ex);
      }
      return l_LabelFontColor;
    }
    private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
  }
}
