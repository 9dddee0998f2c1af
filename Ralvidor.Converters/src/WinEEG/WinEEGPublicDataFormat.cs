/*
 * Maps the binary records of the EEG format onto explicitly laid-out structs and wraps the montage
 * view record for editing. EEGLabel and EEGViewComposite match fixed records of 32 and 512 bytes,
 * with fixed byte buffers holding per-channel arrays of 32 entries. ViewSelector keeps private
 * copies of a base view record and an extended header record. When the extension reports Valid,
 * most getters read from it and setters write to both copies; otherwise only the base is used.
 * VersionConsts holds the accepted version range and a version check.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Ralvidor.Essentials;
using Ralvidor.CommonData.BinarySerialization;

namespace Ralvidor.Converters.WinEEG
{
  /// <summary>
  /// Explicit offsets make the layout exactly match the 32-byte on-disk record: the int fields sit
  /// at unaligned offsets 2 and 6, and Caption fills bytes 14 to 31.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi, Pack = 4, Size = 32)]
  public unsafe struct EEGLabel
  {
    [FieldOffset(0)] public short Type;
    [FieldOffset(2)] public int StartTime;
    [FieldOffset(6)] public int Duration;
    [FieldOffset(10)] public short TopPosition;
    [FieldOffset(12)] public short Height;
    [FieldOffset(14)] public fixed byte Caption[18];
    public override string ToString()
    {
      fixed (byte* p = Caption)
      {
        // The caption buffer is pinned so its 18 raw bytes can be handed to the decoder as a
        // pointer; every other field prints as a plain number.
        return "Label " + Type + " " + StartTime + " " + Duration + " " + TopPosition + " " + Height + " " + StringOperations.DecodeString(p, 18);
      }
    }
  }

  public static class VersionConsts
  {
    /// <summary>
    /// These bound the range of format versions the converter accepts, 16 through 48 inclusive.
    /// </summary>
    public const int WinEEGMaxSupportedVersion = 48;
    public const int WinEEGMinSupportedVersion = 16;

    /// <summary>
    /// Extension method that returns true for exactly the ten listed versions and false for any
    /// other value.
    /// </summary>
    public static bool SupportsActiveA1A2(this EEGResourceVersion version)
    {
      return version == EEGResourceVersion.EEG_VERSION_MIT201M3_WB
        || version == EEGResourceVersion.EEG_VERSION_MIT201M3_NB
        || version == EEGResourceVersion.EEG_VERSION_SMART_92
        || version == EEGResourceVersion.EEG_VERSION_201BT_94_95
        || version == EEGResourceVersion.EEG_VERSION_SMART_96
        || version == EEGResourceVersion.EEG_VERSION_SMART_64_MSCAP
        || version == EEGResourceVersion.EEG_VERSION_SMART_64_WAVEG
        || version == EEGResourceVersion.EEG_VERSION_202L_71_1
        || version == EEGResourceVersion.EEG_VERSION_202L_71_2
        || version == EEGResourceVersion.EEG_VERSION_202L_70;
    }
  }

  /// <summary>
  /// The record is 512 bytes; Reserved ends it at offset 496 + 16. Each per-channel buffer has 32
  /// one-byte entries, one per channel.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi, Pack = 4, Size = 512)]
  public unsafe struct EEGViewComposite
  {
    [FieldOffset(0)] public short GridStyle;
    [FieldOffset(2)] public short SpeedCode;
    [FieldOffset(4)] public short ChannelsCount;
    [FieldOffset(6)] public fixed byte ActiveElectrode[32];
    [FieldOffset(38)] public fixed byte Referent[32];
    [FieldOffset(70)] public fixed byte AverageReferent[32];
    [FieldOffset(102)]
    public fixed byte AverageLeftReferent[32];
    [FieldOffset(134)]
    public fixed byte AverageRightReferent[32];
    [FieldOffset(166)] public fixed byte Gain[32];
    [FieldOffset(198)] public fixed byte HighPassFilter[32];
    [FieldOffset(230)] public fixed byte LowPassFilter[32];
    [FieldOffset(262)] public fixed byte Rejector[32];
    [FieldOffset(294)] public fixed byte IsDisplayed[32];
    [FieldOffset(326)] public fixed byte IsGroup[32];
    [FieldOffset(358)] public fixed byte IsProc[32];
    [FieldOffset(390)] public short ShowGain;
    [FieldOffset(392)] public fixed byte MontageName[32];
    [FieldOffset(424)] public fixed byte Color[32];
    [FieldOffset(456)] public fixed byte Baseline[32];
    [FieldOffset(488)] public int RefMode;
    [FieldOffset(492)] public short NewSpeedCode;
    [FieldOffset(494)] public short InputReferent;
    [FieldOffset(496)] public fixed byte Reserved[16];
    /// <summary>
    /// Calling this() zeroes every field first, so all channel arrays start at 0. The constructor
    /// then sets NewSpeedCode to 1 and writes the name into MontageName, limited to 32 bytes.
    /// </summary>
    public EEGViewComposite(string Name)
      : this()
    {
      this.NewSpeedCode = 1;
      fixed (byte* p = MontageName)
      {
        FixedBuffers.WriteCPPString(p, Name,32);
      }
    }
  }

  /// <summary>
  /// Setters change only the copies held here, so callers must read the results back through
  /// GetViewComposite and GetViewCompositeEx after editing.
  /// </summary>
  class ViewSelector
  {
    public bool ExtendedMode;
    EEGViewComposite ViewComposite;
    EEGHeaderExtentions ViewCompositeEx;

    public EEGViewComposite GetViewComposite()
    {
      return ViewComposite;
    }
    public EEGHeaderExtentions GetViewCompositeEx()
    {
      return ViewCompositeEx;
    }

    /// <summary>
    /// Reads the element count, not the byte size, from the FixedBufferAttribute of the named
    /// field, so a short buffer reports its number of shorts. The name must match a fixed buffer
    /// field of EEGHeaderExtentions; a wrong name gives no attribute and ends in an exception
    /// rather than a length.
    /// </summary>
    private static int ExLength(string field)
    {
      var info = typeof(EEGHeaderExtentions).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      var attr = (FixedBufferAttribute)Attribute.GetCustomAttribute(info, typeof(FixedBufferAttribute));
      return attr.Length;
    }

    /// <summary>
    /// Getters use this check, so an index outside 0..Length-1 throws. The matching setters instead
    /// skip such indexes without an error.
    /// </summary>
    private static void CheckIndex(int Index, int Length)
    {
      if (Index < 0 || Index >= Length)
        throw new ArgumentOutOfRangeException("Index");
    }

    // The extension comes by reference: Mono cannot pass its 32 KB by value.
    public ViewSelector(EEGViewComposite ViewComposite, in EEGHeaderExtentions ViewCompositeEx)
    {
      this.ViewComposite = ViewComposite; ;
      this.ViewCompositeEx = ViewCompositeEx;
      // The Valid flag of the extension is the only thing that decides ExtendedMode; it is fixed
      // here and never changes later.
      if (this.ViewCompositeEx.Valid)
      {
        ExtendedMode = true;
      }
    }
    /// <summary>
    /// In extended mode the name comes only from the extension, even if the base record holds a
    /// different name.
    /// </summary>
    public unsafe string GetMontageName()
    {
      if (!ExtendedMode)
        fixed (byte* p = ViewComposite.MontageName)
        {
          return StringOperations.DecodeString(p, 32);
        }

      fixed (byte* p = ViewCompositeEx.MontageName)
      {
        return StringOperations.DecodeString(p, 32);
      }
    }

    /// <summary>
    /// Unlike the other getters, this reads only the base record. For example, SpeedCode 3 gives 4
    /// when NewSpeedCode is nonzero and 2 when it is 0.
    /// </summary>
    public int GetSpeedCode()
    {
      if (ViewComposite.NewSpeedCode != 0)
        return 7 - ViewComposite.SpeedCode;
      else
        return 7 - ViewComposite.SpeedCode - 2;
    }
    /// <summary>
    /// Clears NewSpeedCode and stores Code minus 2 in both records, so Code 5 is stored as 3.
    /// </summary>
    public void SetSpeedCode(short Code)
    {
      ViewComposite.NewSpeedCode = 0;
      ViewComposite.SpeedCode = (short)(Code - 2);
      if (ExtendedMode)
      {
        ViewCompositeEx.NewSpeedCode = 0;
        ViewCompositeEx.SpeedCode = (short)(Code - 2);
      }
    }
    
    /// <summary>
    /// The base count is ignored in extended mode, even though SetChannelCount keeps both counts
    /// equal.
    /// </summary>
    public int GetChannelCount()
    {
      if (ExtendedMode)
        return ViewCompositeEx.ChannelsCount;
      else
        return ViewComposite.ChannelsCount;
    }
    public void SetChannelCount(short Count)
    {
      ViewComposite.ChannelsCount = Count;
      if (ExtendedMode)
        ViewCompositeEx.ChannelsCount = Count;
    }

    /// <summary>
    /// Writes the same value to both records so they stay consistent.
    /// </summary>
    public void SetRefMode(int RefMode)
    {
      ViewComposite.RefMode = RefMode;
      if (ExtendedMode)
        ViewCompositeEx.RefMode = RefMode;
    }
    public void SetInputReferent(short InputReferent)
    {
      ViewComposite.InputReferent = InputReferent;
      if (ExtendedMode)
        ViewCompositeEx.InputReferent = (byte)InputReferent;
    }
    /// <summary>
    /// The base holds electrode numbers as bytes, while the extension holds them as shorts. Its
    /// bound comes from the extension's field, not from 32.
    /// </summary>
    public unsafe int GetActiveElectrode(int Index)
    {
      if (!ExtendedMode)
        fixed (byte* p = ViewComposite.ActiveElectrode)
        {
          CheckIndex(Index, 32);
          return p[Index];
        }

      CheckIndex(Index, ExLength("ActiveElectrode"));
      fixed (short* p = ViewCompositeEx.ActiveElectrode)
      {
        return p[Index];
      }
    }
    /// <summary>
    /// Each record is written only when the index fits that record. The base keeps just the low
    /// byte of value, so 300 is stored as 44 there while the extension keeps 300.
    /// </summary>
    public unsafe void SetActiveElectrode(int Index, short value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.ActiveElectrode)
          {
            p[Index] = (byte)value;
          }
        }

        // Indexes of 32 or more reach only the extension, which is how channels past the base's 32
        // slots are stored.
        if (ExtendedMode && Index < ExLength("ActiveElectrode"))
        {
          fixed (short* q = ViewCompositeEx.ActiveElectrode)
          {
            q[Index] = value;
          }
        }
      }
    }
    public unsafe int GetReferent(int Index)
    {
      if (!ExtendedMode)
        fixed (byte* p = ViewComposite.Referent)
        {
          CheckIndex(Index, 32);
          return p[Index];
        }

      CheckIndex(Index, ExLength("Referent"));
      fixed (short* p = ViewCompositeEx.Referent)
      {
        return p[Index];
      }
    }
    /// <summary>
    /// Same scheme as SetActiveElectrode: a byte copy in the base for indexes below 32 and a short
    /// in the extension.
    /// </summary>
    public unsafe void SetReferentElectrode(int Index, short value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.Referent)
          {
            p[Index] = (byte)value;
          }
        }

        if (ExtendedMode && Index < ExLength("Referent"))
        {
          fixed (short* q = ViewCompositeEx.Referent)
          {
            q[Index] = value;
          }
        }
      }
    }
    /// <summary>
    /// The base keeps a separate 0/1 array for each kind of average. The extension packs all three
    /// kinds into one byte per channel: bit 0x1 is the average, 0x2 left and 0x4 right.
    /// </summary>
    public unsafe void SetAverage(int Index, bool value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.AverageReferent)
          {
            p[Index] = (byte)(value ? 1 : 0);
          }
        }

        if (ExtendedMode && Index < ExLength("AverageReferent"))
        {
          fixed (byte* q = ViewCompositeEx.AverageReferent)
          {
            var c = q[Index];
            // Only bit 0x1 changes. For example, c = 0x05 cleared gives 0x04, and c = 0x02 set
            // gives 0x03; the left and right bits are kept.
            q[Index] = (byte)(!value ? (c & (~0x1)) : (c | 0x1));
          }
        }
      }
    }
    public unsafe void SetLeftAverage(int Index, bool value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.AverageLeftReferent)
          {
            p[Index] = (byte)(value ? 1 : 0);
          }
        }

        // The left flag goes into bit 0x2 of the extension's AverageReferent, so the index is
        // bounded by that field's length.
        if (ExtendedMode && Index < ExLength("AverageReferent"))
        {
          fixed (byte* q = ViewCompositeEx.AverageReferent)
          {
            var c = q[Index];
            q[Index] = (byte)(!value ? (c & (~0x2)) : (c | 0x2));
          }
        }
      }
    }
    public unsafe void SetRightAverage(int Index, bool value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.AverageRightReferent)
          {
            p[Index] = (byte)(value ? 1 : 0);
          }
        }

        // The right flag is bit 0x4 of the same byte; for example, c = 0x01 set gives 0x05.
        if (ExtendedMode && Index < ExLength("AverageReferent"))
        {
          fixed (byte* q = ViewCompositeEx.AverageReferent)
          {
            var c = q[Index];
            q[Index] = (byte)(!value ? (c & (~0x4)) : (c | 0x4));
          }
        }
      }
    }
    /// <summary>
    /// In extended mode the gain is read only from the extension, with the index checked against
    /// the extension's own length.
    /// </summary>
    public unsafe byte GetGain(int Index)
    {
      if (!ExtendedMode)
        fixed (byte* p = ViewComposite.Gain)
        {
          CheckIndex(Index, 32);
          return p[Index];
        }

      CheckIndex(Index, ExLength("Gain"));
      fixed (byte* p = ViewCompositeEx.Gain)
      {
        return p[Index];
      }
    }
    /// <summary>
    /// Gain, the filter indexes, the notch, display and color setters all copy one byte into each
    /// record whose length covers the index.
    /// </summary>
    public unsafe void SetGain(int Index, byte value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.Gain)
          {
            p[Index] = value;
          }
        }

        if (ExtendedMode && Index < ExLength("Gain"))
        {
          fixed (byte* q = ViewCompositeEx.Gain)
          {
            q[Index] = value;
          }
        }
      }
    }
    public unsafe byte GetLowPassIndex(int Index)
    {
      if (!ExtendedMode)
        fixed (byte* p = ViewComposite.LowPassFilter)
        {
          CheckIndex(Index, 32);
          return p[Index];
        }

      CheckIndex(Index, ExLength("LowPassFilter"));
      fixed (byte* p = ViewCompositeEx.LowPassFilter)
      {
        return p[Index];
      }
    }
    public unsafe void SetLowPass(int Index, byte value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.LowPassFilter)
          {
            p[Index] = value;
          }
        }

        if (ExtendedMode && Index < ExLength("LowPassFilter"))
        {
          fixed (byte* q = ViewCompositeEx.LowPassFilter)
          {
            q[Index] = value;
          }
        }
      }
    }
    
    public unsafe byte GetHighPassIndex(int Index)
    {
      if (!ExtendedMode)
        fixed (byte* p = ViewComposite.HighPassFilter)
        {
          CheckIndex(Index, 32);
          return p[Index];
        }

      CheckIndex(Index, ExLength("HighPassFilter"));
      fixed (byte* p = ViewCompositeEx.HighPassFilter)
      {
        return p[Index];
      }
    }
    public unsafe void SetHighPass(int Index, byte value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.HighPassFilter)
          {
            p[Index] = value;
          }
        }

        if (ExtendedMode && Index < ExLength("HighPassFilter"))
        {
          fixed (byte* q = ViewCompositeEx.HighPassFilter)
          {
            q[Index] = value;
          }
        }
      }
    }
    /// <summary>
    /// The notch index is stored in the Rejector buffer of each record.
    /// </summary>
    public unsafe byte GetNotchIndex(int Index)
    {
      if (!ExtendedMode)
        fixed (byte* p = ViewComposite.Rejector)
        {
          CheckIndex(Index, 32);
          return p[Index];
        }

      CheckIndex(Index, ExLength("Rejector"));
      fixed (byte* p = ViewCompositeEx.Rejector)
      {
        return p[Index];
      }
    }
    public unsafe void SetNotch(int Index, byte value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.Rejector)
          {
            p[Index] = value;
          }
        }

        if (ExtendedMode && Index < ExLength("Rejector"))
        {
          fixed (byte* q = ViewCompositeEx.Rejector)
          {
            q[Index] = value;
          }
        }
      }
    }
    /// <summary>
    /// Returns the raw display byte and does not turn it into a bool.
    /// </summary>
    public unsafe byte GetDisplayed(int Index)
    {
      if (!ExtendedMode)
        fixed (byte* p = ViewComposite.IsDisplayed)
        {
          CheckIndex(Index, 32);
          return p[Index];
        }

      CheckIndex(Index, ExLength("IsDisplayed"));
      fixed (byte* p = ViewCompositeEx.IsDisplayed)
      {
        return p[Index];
      }
    }
    public unsafe void SetDisplayed(int Index, byte value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.IsDisplayed)
          {
            p[Index] = value;
          }
        }

        if (ExtendedMode && Index < ExLength("IsDisplayed"))
        {
          fixed (byte* q = ViewCompositeEx.IsDisplayed)
          {
            q[Index] = value;
          }
        }
      }
    }
    /// <summary>
    /// Returns the stored color index as a byte; what each index means is left to the caller.
    /// </summary>
    public unsafe byte GetColorIndex(int Index)
    {
      if (!ExtendedMode)
        fixed (byte* p = ViewComposite.Color)
        {
          CheckIndex(Index, 32);
          return p[Index];
        }

      CheckIndex(Index, ExLength("Color"));
      fixed (byte* p = ViewCompositeEx.Color)
      {
        return p[Index];
      }
    }
    /// <summary>
    /// Like the other byte setters, a negative index changes nothing. An index from 32 up to the
    /// extension's length changes only the extension.
    /// </summary>
    public unsafe void SetColorIndex(int Index, byte value)
    {
      if (Index >= 0)
      {
        if (Index < 32)
        {
          fixed (byte* p = ViewComposite.Color)
          {
            p[Index] = value;
          }
        }

        if (ExtendedMode && Index < ExLength("Color"))
        {
          fixed (byte* q = ViewCompositeEx.Color)
          {
            q[Index] = value;
          }
        }
      }
    }
  }
}
