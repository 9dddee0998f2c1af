/*
 * Converts between device version numbers, channel codes, channel names, UID values and filter
 * settings, and reshapes sample buffers, all through static lookup tables and static methods. A
 * version number first picks rows in the per-version tables. mComplianceWithVersion gives the
 * channel layout whose positions are the low channel codes, LowCutVersions gives the low-cut text
 * table, and the disjoint version group arrays decide equipment type, alignment index and, with
 * the channel count, the filter set index. Channel codes below the layout length are positions in
 * that layout, while codes from 0x100 upward are HigherCodes positions plus WinEegConst.
 * GetEeg9Uid decodes both kinds, GetWinEegUid encodes low codes back and GetHigerCodeIndex encodes
 * high ones. Filter helpers pair frequencies with small stored indices in both directions, the
 * buffer helpers de-interleave, clamp and serialize samples, and no method writes to any table, so
 * calls can come in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Globalization;
using Ralvidor.Essentials;

namespace Ralvidor.Converters.WinEEG
{
    /// <summary>
    /// All members are static, so the class is used through its name and an instance would carry no
    /// data of its own.
    /// </summary>
    public class Transformer
    {


        #region Variables
        /// <summary>
        /// Each version group array lists the device versions of one equipment family. The six
        /// arrays share no value, so GetEquipmentType, GetAlignIndex and the Versions list never
        /// meet a version that belongs to two groups.
        /// </summary>
        static public readonly int[] Ralvidor201Versions = { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 18 };
        static public readonly int[] Ralvidor201UsbVersions = { 21, 22, 23, 24, 25, 26, 27 };
        /// <summary>
        /// Versions 28 to 30 also get their own filter set indices in GetFilterSetIndex: 5 for 28
        /// and 4 for 29 and 30.
        /// </summary>
        static public readonly int[] Ralvidor201FtdiVersions = { 28, 29, 30 };
        /// <summary>
        /// Versions 50, 51 and 52 map to filter set indices 8, 6 and 7 in GetFilterSetIndex, ahead
        /// of any channel-count rule.
        /// </summary>
        static public readonly int[] Ralvidor201MFtdiVersions = { 50, 51, 52 };
        static public readonly int[] Ralvidor202FtdiVersions = { 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43 };
        static public readonly int[] Ralvidor202UsbVersions = { 32 };

        public const int WinEegMask = 0x007f;
        /// <summary>
        /// Offset that separates high channel codes from low ones. GetHigerCodeIndex adds it to a
        /// HigherCodes position and GetEeg9Uid subtracts it, so position 44 (Cz) becomes code 0x100
        /// + 44 = 300.
        /// </summary>
        public const int WinEegConst = 0x0100;

        /// <summary>
        /// Maps a version 0 to 52 to another version number, which GetWinEegLowCut then uses as the
        /// index into LowCutVersions. For example, version 4 maps to 17 and so to LowCutType2.
        /// Versions above 52 have no entry, and indexing with them throws.
        /// </summary>
        static public readonly int[] RalvidorVersionsCompliances = {
            16, // 0
            16, // 1
            16, // 2
            16, // 3
            17, // 4
            17, // 5
            19, // 6
            19, // 7
            18, // 8
            18, // 9
            16, // 10
            16, // 11
            17, // 12
            17, // 13
            19, // 14
            18, // 15
            19, // 16
            18, // 17
            18, // 18
            18, // 19
            19, // 20
            19, // 21
            18, // 22
            19, // 23
            18, // 24
            23, // 25
            22, // 26
            22, // 27
            23, // 28
            23, // 29
            22, // 30
            23, // 31
            21, // 32
            25, // 33
            25, // 34
            32, // 35
            26, // 36
            28, // 37
            29, // 38
            30, // 39
            30, // 40
            30, // 41
            33, // 42
            33, // 43
            33, // 44
            33, // 45
            33, // 46
            33, // 47
            33, // 48
            33, // 49
            36, // 50
            37, // 51
            36, // 52 
            };

        /// <summary>
        /// Versions in this list or in RalvidorDcDevicesVersions read the low-cut table at the
        /// index given in GetLowCutValue, while every other version has 4 added first. IsDCDevice
        /// does not look at this list.
        /// </summary>
        static public readonly int[] RalvidorDcEmulatorsVersions = { 21, 24, 25, 28, 29, 30, 35 };
        /// <summary>
        /// Checked by IsDCDevice and by GetLowCutValue. Its values reach 100, the last index that
        /// LowCutVersions and mComplianceWithVersion provide.
        /// </summary>
        static public readonly int[] RalvidorDcDevicesVersions = { 38, 40, 70, 71, 72, 73, 74, 75, 76, 92, 93, 94, 95, 96, 97, 98, 100 };


        /// <summary>
        /// Each entry is display text, an opening parenthesis and a frequency. GetLowCutValue and
        /// GetWinEegLowCut parse only the part after the parenthesis, so 0.3   (0.53 yields 0.53.
        /// The nine parsed values equal EegLowCutFreq position by position.
        /// </summary>
        private static readonly string[] LowCutType1 = new string[]
        {
           "DC   (0",
           "10.0 (0.016",
           "5.0   (0.032",
           "3.0   (0.053",
           "1.0   (0.16",
           "0.3   (0.53",
           "0.1   (1.6",
           "0.03 (5.3",
           "3.5   (0.045",
        };

        /// <summary>
        /// Differs from LowCutType1 only at position 4, which parses to 0.32 instead of 0.16.
        /// LowCutType3 holds the same nine entries as this table.
        /// </summary>
        private static readonly string[] LowCutType2 = new string[]
        {
           "DC   (0",
           "10.0 (0.016",
           "5.0   (0.032",
           "3.0   (0.053",
           "0.5   (0.32",
           "0.3   (0.53",
           "0.1   (1.6",
           "0.03 (5.3",
           "3.5   (0.045",
        };

        /// <summary>
        /// Holds the same entries as LowCutType2 but is a separate array object. LowCutVersions
        /// names each one directly, so a change here affects only the versions mapped to
        /// LowCutType3.
        /// </summary>
        private static readonly string[] LowCutType3 = new string[]
        {
           "DC   (0",
           "10.0 (0.016",
           "5.0   (0.032",
           "3.0   (0.053",
           "0.5   (0.32",
           "0.3   (0.53",
           "0.1   (1.6",
           "0.03 (5.3",
           "3.5   (0.045",
        };

        /// <summary>
        /// Indexed by version 0..100. Indexing with a larger value throws an exception, which
        /// GetLowCutValue catches.
        /// </summary>
        static private readonly List<string[]> LowCutVersions = new List<string[]>
        {
            LowCutType1, //0
            LowCutType1, //1
            LowCutType1, //2
            LowCutType3, //3
            LowCutType1, //4
            LowCutType1, //5
            LowCutType1, //6
            LowCutType1, //7
            LowCutType3, //8
            LowCutType1, //9
            LowCutType1, //10
            LowCutType1, //11
            LowCutType1, //12
            LowCutType1, //13
            LowCutType1, //14
            LowCutType1, //15
            LowCutType3, //16
            LowCutType2, //17
            LowCutType2, //18
            LowCutType3, //19

            LowCutType1, //20
            LowCutType1, //21
            LowCutType2, //22
            LowCutType3, //23
            LowCutType1, //24
            LowCutType1, //25
            LowCutType1, //26
            LowCutType1, //27
            LowCutType1, //28
            LowCutType1, //29
            LowCutType1, //30
            LowCutType1, //31
            LowCutType1, //32
            LowCutType1, //33
            LowCutType1, //34
            LowCutType1, //35

            LowCutType1, //36
            LowCutType1, //37
            LowCutType1, //38
            LowCutType1, //39
            LowCutType1, //40
            LowCutType1, //41
            LowCutType1, //42
            LowCutType1, //43
            LowCutType1, //44
            LowCutType1, //45
            LowCutType1, //46
            LowCutType1, //47
            LowCutType1, //48
            LowCutType1, //49
            LowCutType1, //50
            LowCutType1, //51
            LowCutType1, //52

            LowCutType1, //53
            LowCutType1, //54
            LowCutType1, //55
            LowCutType1, //56
            LowCutType1, //57
            LowCutType1, //58
            LowCutType1, //59
            LowCutType1, //60
            LowCutType1, //61
            LowCutType1, //62

            LowCutType1, //63
            LowCutType1, //64
            LowCutType1, //65
            LowCutType1, //66
            LowCutType1, //67
            LowCutType1, //68
            LowCutType1, //69
            LowCutType3, //70
            LowCutType3, //71
            LowCutType3, //72
            LowCutType3, //73
            LowCutType3, //74
            LowCutType3, //75
            LowCutType3, //76
            LowCutType3, //77
            LowCutType3, //78
            LowCutType3, //79

            LowCutType1, //80
            LowCutType1, //81
            LowCutType1, //82
            LowCutType1, //83
            LowCutType1, //84
            LowCutType1, //85
            LowCutType1, //86
            LowCutType1, //87
            LowCutType1, //88
            LowCutType1, //89
            LowCutType1, //90
            LowCutType1, //91
            LowCutType1, //92
            LowCutType1, //93
            LowCutType1, //94
            LowCutType1, //95
            LowCutType1, //96
            LowCutType1, //97
            LowCutType1, //98
            LowCutType1, //99
            LowCutType1, //100
        };


        #region Compliances

        /// <summary>
        /// Channel layout: the array position is the low channel code, and each Compliance pairs a
        /// name with a UID, so code 9 means Cz. Several positions share a UID (Oz and Ad2, Fpz and
        /// Ad7, and every UID.Undefined slot), and GetWinEegUid returns the first, so UID.Oz maps
        /// to code 22. Codes 40 to 42 are named Bio1-2, Bio3-4 and ECG and carry UID.Bio2, UID.Bio3
        /// and UID.Bio1.
        /// </summary>
        static private readonly Compliance[] mType1 = {
            new Compliance("Fp1", UID.Fp1),
            new Compliance("Fp2", UID.Fp2),
            new Compliance("F7", UID.F7),
            new Compliance("F3", UID.F3),
            new Compliance("Fz", UID.Fz),
            new Compliance("F4", UID.F4),
            new Compliance("F8", UID.F8),
            new Compliance("T3", UID.T3),
            new Compliance("C3", UID.C3),
            new Compliance("Cz", UID.Cz),
            new Compliance("C4", UID.C4),
            new Compliance("T4", UID.T4),
            new Compliance("T5", UID.T5),
            new Compliance("P3", UID.P3),
            new Compliance("Pz", UID.Pz),
            new Compliance("P4", UID.P4),
            new Compliance("T6", UID.T6),
            new Compliance("O1", UID.O1),
            new Compliance("O2", UID.O2),
            new Compliance("Pg1", UID.Pg1),
            new Compliance("Pg2", UID.Pg2),
            new Compliance("Cb", UID.Cb),
            new Compliance("Oz", UID.Oz),
            new Compliance("Fpz", UID.Fpz),
            new Compliance("Ad1", UID.Undefined),
            new Compliance("Ad2", UID.Oz),
            new Compliance("Ad3", UID.FC4),
            new Compliance("Ad4", UID.FT8),
            new Compliance("Ad5", UID.TP7),
            new Compliance("Ad6", UID.CP3),
            new Compliance("Ad7", UID.Fpz),
            new Compliance("Ad8", UID.Ad8),
            new Compliance("Ref", UID.Ref),
            new Compliance("Av", UID.Av),
            new Compliance("AvL", UID.AvL),
            new Compliance("AvR", UID.AvR),
            new Compliance("A1", UID.A1),
            new Compliance("A2", UID.A2),
            new Compliance("AA", UID.AA),
            new Compliance("AvW", UID.AvW),
            new Compliance("Bio1-2", UID.Bio2),
            new Compliance("Bio3-4", UID.Bio3),
            new Compliance("ECG", UID.Bio1),
            new Compliance("Bio4", UID.Bio4),
            new Compliance("Bio5", UID.Bio5),
            new Compliance("Bio6", UID.Bio6),
            new Compliance("Bio7", UID.Bio7),
            new Compliance("Bio8", UID.Bio8),
            new Compliance("Bio9", UID.Undefined),
            new Compliance("Bio10", UID.Undefined),
            new Compliance("Bio11", UID.Undefined),
            new Compliance("Bio12", UID.Undefined),
            new Compliance("Bio13", UID.Undefined),
            new Compliance("Bio14", UID.Undefined),
            new Compliance("Bio15", UID.Undefined),
            new Compliance("Bio16", UID.Undefined),
            new Compliance("Bio17", UID.Undefined),
            new Compliance("Bio18", UID.Undefined),
            new Compliance("Bio19", UID.Undefined),
            new Compliance("Bio20", UID.Undefined),
            new Compliance("Bio21", UID.Undefined),
            new Compliance("Bio22", UID.Undefined),
            new Compliance("Bio23", UID.Undefined),
            new Compliance("Bio24", UID.Undefined),
            new Compliance("Bio25", UID.Undefined),
            new Compliance("Bio26", UID.Undefined),
            new Compliance("Bio27", UID.Undefined),
            new Compliance("Bio28", UID.Undefined),
            new Compliance("Bio29", UID.Undefined),
            new Compliance("Bio30", UID.Undefined),
            new Compliance("Bio31", UID.Undefined),
            new Compliance("Bio32", UID.Undefined),
            new Compliance("Bio33", UID.Undefined),
            new Compliance("Bio34", UID.Undefined),
            new Compliance("Bio35", UID.Undefined),
            new Compliance("Bio36", UID.Undefined),
            new Compliance("Bio37", UID.Undefined),
            new Compliance("Bio38", UID.Undefined),
            new Compliance("Bio39", UID.Undefined),
            new Compliance("Bio40", UID.Undefined),
            new Compliance("GFP", UID.Undefined),
            new Compliance("LABEL", UID.Label),
            };

        /// <summary>
        /// Same 82 codes as mType1, except that codes 40 to 42 are Bio1, Bio2 and Bio3 with
        /// matching UIDs, and code 80 is named GPF.
        /// </summary>
        static private readonly Compliance[] mType2 = new Compliance[]{
            new Compliance("Fp1", UID.Fp1),
            new Compliance("Fp2", UID.Fp2),
            new Compliance("F7", UID.F7),
            new Compliance("F3", UID.F3),
            new Compliance("Fz", UID.Fz),
            new Compliance("F4", UID.F4),
            new Compliance("F8", UID.F8),
            new Compliance("T3", UID.T3),
            new Compliance("C3", UID.C3),
            new Compliance("Cz", UID.Cz),
            new Compliance("C4", UID.C4),
            new Compliance("T4", UID.T4),
            new Compliance("T5", UID.T5),
            new Compliance("P3", UID.P3),
            new Compliance("Pz", UID.Pz),
            new Compliance("P4", UID.P4),
            new Compliance("T6", UID.T6),
            new Compliance("O1", UID.O1),
            new Compliance("O2", UID.O2),
            new Compliance("Pg1", UID.Pg1),
            new Compliance("Pg2", UID.Pg2),
            new Compliance("Cb", UID.Cb),
            new Compliance("Oz", UID.Oz),
            new Compliance("Fpz", UID.Fpz),
            new Compliance("Ad1", UID.Undefined),
            new Compliance("Ad2", UID.Oz),
            new Compliance("Ad3", UID.FC4),
            new Compliance("Ad4", UID.FT8),
            new Compliance("Ad5", UID.TP7),
            new Compliance("Ad6", UID.CP3),
            new Compliance("Ad7", UID.Fpz),
            new Compliance("Ad8", UID.Ad8),
            new Compliance("Ref", UID.Ref),
            new Compliance("Av", UID.Av),
            new Compliance("AvL", UID.AvL),
            new Compliance("AvR", UID.AvR),
            new Compliance("A1", UID.A1),
            new Compliance("A2", UID.A2),
            new Compliance("AA", UID.AA),
            new Compliance("AvW", UID.AvW),
            new Compliance("Bio1", UID.Bio1),
            new Compliance("Bio2", UID.Bio2),
            new Compliance("Bio3", UID.Bio3),
            new Compliance("Bio4", UID.Bio4),
            new Compliance("Bio5", UID.Bio5),
            new Compliance("Bio6", UID.Bio6),
            new Compliance("Bio7", UID.Bio7),
            new Compliance("Bio8", UID.Bio8),
            new Compliance("Bio9", UID.Undefined),
            new Compliance("Bio10", UID.Undefined),
            new Compliance("Bio11", UID.Undefined),
            new Compliance("Bio12", UID.Undefined),
            new Compliance("Bio13", UID.Undefined),
            new Compliance("Bio14", UID.Undefined),
            new Compliance("Bio15", UID.Undefined),
            new Compliance("Bio16", UID.Undefined),
            new Compliance("Bio17", UID.Undefined),
            new Compliance("Bio18", UID.Undefined),
            new Compliance("Bio19", UID.Undefined),
            new Compliance("Bio20", UID.Undefined),
            new Compliance("Bio21", UID.Undefined),
            new Compliance("Bio22", UID.Undefined),
            new Compliance("Bio23", UID.Undefined),
            new Compliance("Bio24", UID.Undefined),
            new Compliance("Bio25", UID.Undefined),
            new Compliance("Bio26", UID.Undefined),
            new Compliance("Bio27", UID.Undefined),
            new Compliance("Bio28", UID.Undefined),
            new Compliance("Bio29", UID.Undefined),
            new Compliance("Bio30", UID.Undefined),
            new Compliance("Bio31", UID.Undefined),
            new Compliance("Bio32", UID.Undefined),
            new Compliance("Bio33", UID.Undefined),
            new Compliance("Bio34", UID.Undefined),
            new Compliance("Bio35", UID.Undefined),
            new Compliance("Bio36", UID.Undefined),
            new Compliance("Bio37", UID.Undefined),
            new Compliance("Bio38", UID.Undefined),
            new Compliance("Bio39", UID.Undefined),
            new Compliance("Bio40", UID.Undefined),
            new Compliance("GPF", UID.Undefined),
            new Compliance("LABEL", UID.Label) };

        /// <summary>
        /// Codes 19 to 21 and 24 to 30 name extended electrodes, from FT7 through TP8, where mType1
        /// has Pg1, Pg2, Cb and Ad1 to Ad7. The Bio channels stop at Bio38, so codes 78 and 79 can
        /// be VEP and AEP. Code 31 is still Ad8, and the layout keeps 82 entries.
        /// </summary>
        static private readonly Compliance[] mType3 = new Compliance[]{
            new Compliance("Fp1", UID.Fp1), 
            new Compliance("Fp2", UID.Fp2), 
            new Compliance("F7", UID.F7), 
            new Compliance("F3", UID.F3), 
            new Compliance("Fz", UID.Fz), 
            new Compliance("F4", UID.F4), 
            new Compliance("F8", UID.F8), 
            new Compliance("T3", UID.T3), 
            new Compliance("C3", UID.C3), 
            new Compliance("Cz", UID.Cz), 
            new Compliance("C4", UID.C4), 
            new Compliance("T4", UID.T4), 
            new Compliance("T5", UID.T5), 
            new Compliance("P3", UID.P3), 
            new Compliance("Pz", UID.Pz), 
            new Compliance("P4", UID.P4), 
            new Compliance("T6", UID.T6), 
            new Compliance("O1", UID.O1), 
            new Compliance("O2", UID.O2), 
            new Compliance("FT7", UID.FT7),
            new Compliance("FC3", UID.FC3),
            new Compliance("FCz", UID.FCz),
            new Compliance("Oz", UID.Oz), 
            new Compliance("Fpz", UID.Fpz), 
            new Compliance("FC4", UID.FC4), 
            new Compliance("FT8", UID.FT8), 
            new Compliance("TP7", UID.TP7),
            new Compliance("CP3", UID.CP3),
            new Compliance("CPz", UID.CPz),
            new Compliance("CP4", UID.CP4),
            new Compliance("TP8", UID.TP8),
            new Compliance("Ad8", UID.Ad8), 
            new Compliance("Ref", UID.Ref), 
            new Compliance("Av", UID.Av), 
            new Compliance("AvL", UID.AvL), 
            new Compliance("AvR", UID.AvR), 
            new Compliance("A1", UID.A1), 
            new Compliance("A2", UID.A2), 
            new Compliance("AA", UID.AA), 
            new Compliance("AvW", UID.AvW), 
            new Compliance("Bio1", UID.Bio1), 
            new Compliance("Bio2", UID.Bio2), 
            new Compliance("Bio3", UID.Bio3),
            new Compliance("Bio4", UID.Bio4),
            new Compliance("Bio5", UID.Bio5), 
            new Compliance("Bio6", UID.Bio6), 
            new Compliance("Bio7", UID.Bio7), 
            new Compliance("Bio8", UID.Bio8), 
            new Compliance("Bio9", UID.Undefined), 
            new Compliance("Bio10", UID.Undefined), 
            new Compliance("Bio11", UID.Undefined), 
            new Compliance("Bio12", UID.Undefined), 
            new Compliance("Bio13", UID.Undefined), 
            new Compliance("Bio14", UID.Undefined), 
            new Compliance("Bio15", UID.Undefined), 
            new Compliance("Bio16", UID.Undefined), 
            new Compliance("Bio17", UID.Undefined), 
            new Compliance("Bio18", UID.Undefined), 
            new Compliance("Bio19", UID.Undefined), 
            new Compliance("Bio20", UID.Undefined), 
            new Compliance("Bio21", UID.Undefined), 
            new Compliance("Bio22", UID.Undefined), 
            new Compliance("Bio23", UID.Undefined), 
            new Compliance("Bio24", UID.Undefined), 
            new Compliance("Bio25", UID.Undefined), 
            new Compliance("Bio26", UID.Undefined), 
            new Compliance("Bio27", UID.Undefined), 
            new Compliance("Bio28", UID.Undefined), 
            new Compliance("Bio29", UID.Undefined), 
            new Compliance("Bio30", UID.Undefined), 
            new Compliance("Bio31", UID.Undefined), 
            new Compliance("Bio32", UID.Undefined), 
            new Compliance("Bio33", UID.Undefined), 
            new Compliance("Bio34", UID.Undefined), 
            new Compliance("Bio35", UID.Undefined), 
            new Compliance("Bio36", UID.Undefined), 
            new Compliance("Bio37", UID.Undefined), 
            new Compliance("Bio38", UID.Undefined), 
            new Compliance("VEP", UID.Vep), 
            new Compliance("AEP", UID.Aep), 
            new Compliance("GPF", UID.Undefined), 
            new Compliance("LABEL", UID.Label),
        };

        /// <summary>
        /// Same as mType2 except code 21, which is named Nz yet carries UID.Cb. For version 30,
        /// GetEeg9Uid(21, 30) gives UID.Cb, and GetWinEegUid for UID.Cb returns 21 with the name
        /// Nz.
        /// </summary>
        static private readonly Compliance[] mType4 = new Compliance[]{
            new Compliance("Fp1", UID.Fp1), 
            new Compliance("Fp2", UID.Fp2), 
            new Compliance("F7", UID.F7), 
            new Compliance("F3", UID.F3), 
            new Compliance("Fz", UID.Fz), 
            new Compliance("F4", UID.F4), 
            new Compliance("F8", UID.F8), 
            new Compliance("T3", UID.T3), 
            new Compliance("C3", UID.C3), 
            new Compliance("Cz", UID.Cz), 
            new Compliance("C4", UID.C4), 
            new Compliance("T4", UID.T4), 
            new Compliance("T5", UID.T5), 
            new Compliance("P3", UID.P3), 
            new Compliance("Pz", UID.Pz), 
            new Compliance("P4", UID.P4), 
            new Compliance("T6", UID.T6), 
            new Compliance("O1", UID.O1), 
            new Compliance("O2", UID.O2), 
            new Compliance("Pg1", UID.Pg1),
            new Compliance("Pg2", UID.Pg2),
            new Compliance("Nz", UID.Cb),
            new Compliance("Oz", UID.Oz), 
            new Compliance("Fpz", UID.Fpz), 
            new Compliance("Ad1", UID.Undefined), 
            new Compliance("Ad2", UID.Oz), 
            new Compliance("Ad3", UID.FC4), 
            new Compliance("Ad4", UID.FT8), 
            new Compliance("Ad5", UID.TP7), 
            new Compliance("Ad6", UID.CP3), 
            new Compliance("Ad7", UID.Fpz), 
            new Compliance("Ad8", UID.Ad8), 
            new Compliance("Ref", UID.Ref), 
            new Compliance("Av", UID.Av), 
            new Compliance("AvL", UID.AvL), 
            new Compliance("AvR", UID.AvR), 
            new Compliance("A1", UID.A1), 
            new Compliance("A2", UID.A2), 
            new Compliance("AA", UID.AA), 
            new Compliance("AvW", UID.AvW), 
            new Compliance("Bio1", UID.Bio1),
            new Compliance("Bio2", UID.Bio2),
            new Compliance("Bio3", UID.Bio3),
            new Compliance("Bio4", UID.Bio4),
            new Compliance("Bio5", UID.Bio5), 
            new Compliance("Bio6", UID.Bio6), 
            new Compliance("Bio7", UID.Bio7), 
            new Compliance("Bio8", UID.Bio8), 
            new Compliance("Bio9", UID.Undefined), 
            new Compliance("Bio10", UID.Undefined), 
            new Compliance("Bio11", UID.Undefined), 
            new Compliance("Bio12", UID.Undefined), 
            new Compliance("Bio13", UID.Undefined), 
            new Compliance("Bio14", UID.Undefined), 
            new Compliance("Bio15", UID.Undefined), 
            new Compliance("Bio16", UID.Undefined), 
            new Compliance("Bio17", UID.Undefined), 
            new Compliance("Bio18", UID.Undefined), 
            new Compliance("Bio19", UID.Undefined), 
            new Compliance("Bio20", UID.Undefined), 
            new Compliance("Bio21", UID.Undefined), 
            new Compliance("Bio22", UID.Undefined), 
            new Compliance("Bio23", UID.Undefined), 
            new Compliance("Bio24", UID.Undefined), 
            new Compliance("Bio25", UID.Undefined), 
            new Compliance("Bio26", UID.Undefined), 
            new Compliance("Bio27", UID.Undefined), 
            new Compliance("Bio28", UID.Undefined), 
            new Compliance("Bio29", UID.Undefined), 
            new Compliance("Bio30", UID.Undefined), 
            new Compliance("Bio31", UID.Undefined), 
            new Compliance("Bio32", UID.Undefined), 
            new Compliance("Bio33", UID.Undefined), 
            new Compliance("Bio34", UID.Undefined), 
            new Compliance("Bio35", UID.Undefined), 
            new Compliance("Bio36", UID.Undefined), 
            new Compliance("Bio37", UID.Undefined), 
            new Compliance("Bio38", UID.Undefined), 
            new Compliance("Bio39", UID.Undefined), 
            new Compliance("Bio40", UID.Undefined), 
            new Compliance("GPF", UID.Undefined), 
            new Compliance("LABEL", UID.Label),
        };

        /// <summary>
        /// Combines the mType2 head (Pg1, Pg2, Cb, Ad1 to Ad8, Bio1 to Bio8) with the mType3 tail,
        /// where Bio38 is the last Bio code and codes 78 and 79 are VEP and AEP.
        /// </summary>
        static private readonly Compliance[] mType5 = new Compliance[]{
            new Compliance("Fp1", UID.Fp1), 
            new Compliance("Fp2", UID.Fp2), 
            new Compliance("F7", UID.F7), 
            new Compliance("F3", UID.F3), 
            new Compliance("Fz", UID.Fz), 
            new Compliance("F4", UID.F4), 
            new Compliance("F8", UID.F8), 
            new Compliance("T3", UID.T3), 
            new Compliance("C3", UID.C3), 
            new Compliance("Cz", UID.Cz), 
            new Compliance("C4", UID.C4), 
            new Compliance("T4", UID.T4), 
            new Compliance("T5", UID.T5), 
            new Compliance("P3", UID.P3), 
            new Compliance("Pz", UID.Pz), 
            new Compliance("P4", UID.P4), 
            new Compliance("T6", UID.T6), 
            new Compliance("O1", UID.O1), 
            new Compliance("O2", UID.O2), 
            new Compliance("Pg1", UID.Pg1), 
            new Compliance("Pg2", UID.Pg2), 
            new Compliance("Cb", UID.Cb), 
            new Compliance("Oz", UID.Oz), 
            new Compliance("Fpz", UID.Fpz), 
            new Compliance("Ad1", UID.Undefined), 
            new Compliance("Ad2", UID.Oz), 
            new Compliance("Ad3", UID.FC4), 
            new Compliance("Ad4", UID.FT8), 
            new Compliance("Ad5", UID.TP7), 
            new Compliance("Ad6", UID.CP3), 
            new Compliance("Ad7", UID.Fpz), 
            new Compliance("Ad8", UID.Ad8), 
            new Compliance("Ref", UID.Ref), 
            new Compliance("Av", UID.Av), 
            new Compliance("AvL", UID.AvL), 
            new Compliance("AvR", UID.AvR), 
            new Compliance("A1", UID.A1), 
            new Compliance("A2", UID.A2), 
            new Compliance("AA", UID.AA), 
            new Compliance("AvW", UID.AvW), 
            new Compliance("Bio1", UID.Bio1), 
            new Compliance("Bio2", UID.Bio2), 
            new Compliance("Bio3", UID.Bio3),
            new Compliance("Bio4", UID.Bio4),
            new Compliance("Bio5", UID.Bio5), 
            new Compliance("Bio6", UID.Bio6), 
            new Compliance("Bio7", UID.Bio7), 
            new Compliance("Bio8", UID.Bio8), 
            new Compliance("Bio9", UID.Undefined), 
            new Compliance("Bio10", UID.Undefined), 
            new Compliance("Bio11", UID.Undefined), 
            new Compliance("Bio12", UID.Undefined), 
            new Compliance("Bio13", UID.Undefined), 
            new Compliance("Bio14", UID.Undefined), 
            new Compliance("Bio15", UID.Undefined), 
            new Compliance("Bio16", UID.Undefined), 
            new Compliance("Bio17", UID.Undefined), 
            new Compliance("Bio18", UID.Undefined), 
            new Compliance("Bio19", UID.Undefined), 
            new Compliance("Bio20", UID.Undefined), 
            new Compliance("Bio21", UID.Undefined), 
            new Compliance("Bio22", UID.Undefined), 
            new Compliance("Bio23", UID.Undefined), 
            new Compliance("Bio24", UID.Undefined), 
            new Compliance("Bio25", UID.Undefined), 
            new Compliance("Bio26", UID.Undefined), 
            new Compliance("Bio27", UID.Undefined), 
            new Compliance("Bio28", UID.Undefined), 
            new Compliance("Bio29", UID.Undefined), 
            new Compliance("Bio30", UID.Undefined), 
            new Compliance("Bio31", UID.Undefined), 
            new Compliance("Bio32", UID.Undefined), 
            new Compliance("Bio33", UID.Undefined), 
            new Compliance("Bio34", UID.Undefined), 
            new Compliance("Bio35", UID.Undefined), 
            new Compliance("Bio36", UID.Undefined), 
            new Compliance("Bio37", UID.Undefined), 
            new Compliance("Bio38", UID.Undefined), 
            new Compliance("VEP", UID.Vep), 
            new Compliance("AEP", UID.Aep), 
            new Compliance("GPF", UID.Undefined), 
            new Compliance("LABEL", UID.Label),
        };

        /// <summary>
        /// Like mType5, but codes 78 and 79 are named A1 and A2 and carry UID.AudioChannel1 and
        /// UID.AudioChannel2. Those names repeat the names of codes 36 and 37, so only the UID
        /// tells the two pairs apart in a search.
        /// </summary>
        static private readonly Compliance[] mType6 = new Compliance[]{
            new Compliance("Fp1", UID.Fp1), 
            new Compliance("Fp2", UID.Fp2), 
            new Compliance("F7", UID.F7), 
            new Compliance("F3", UID.F3), 
            new Compliance("Fz", UID.Fz), 
            new Compliance("F4", UID.F4), 
            new Compliance("F8", UID.F8), 
            new Compliance("T3", UID.T3), 
            new Compliance("C3", UID.C3), 
            new Compliance("Cz", UID.Cz), 
            new Compliance("C4", UID.C4), 
            new Compliance("T4", UID.T4), 
            new Compliance("T5", UID.T5), 
            new Compliance("P3", UID.P3), 
            new Compliance("Pz", UID.Pz), 
            new Compliance("P4", UID.P4), 
            new Compliance("T6", UID.T6), 
            new Compliance("O1", UID.O1), 
            new Compliance("O2", UID.O2), 
            new Compliance("Pg1", UID.Pg1), 
            new Compliance("Pg2", UID.Pg2), 
            new Compliance("Cb", UID.Cb), 
            new Compliance("Oz", UID.Oz), 
            new Compliance("Fpz", UID.Fpz), 
            new Compliance("Ad1", UID.Undefined), 
            new Compliance("Ad2", UID.Oz), 
            new Compliance("Ad3", UID.FC4), 
            new Compliance("Ad4", UID.FT8), 
            new Compliance("Ad5", UID.TP7), 
            new Compliance("Ad6", UID.CP3), 
            new Compliance("Ad7", UID.Fpz), 
            new Compliance("Ad8", UID.Ad8), 
            new Compliance("Ref", UID.Ref), 
            new Compliance("Av", UID.Av), 
            new Compliance("AvL", UID.AvL), 
            new Compliance("AvR", UID.AvR), 
            new Compliance("A1", UID.A1), 
            new Compliance("A2", UID.A2), 
            new Compliance("AA", UID.AA), 
            new Compliance("AvW", UID.AvW), 
            new Compliance("Bio1", UID.Bio1), 
            new Compliance("Bio2", UID.Bio2), 
            new Compliance("Bio3", UID.Bio3),
            new Compliance("Bio4", UID.Bio4),
            new Compliance("Bio5", UID.Bio5), 
            new Compliance("Bio6", UID.Bio6), 
            new Compliance("Bio7", UID.Bio7), 
            new Compliance("Bio8", UID.Bio8), 
            new Compliance("Bio9", UID.Undefined), 
            new Compliance("Bio10", UID.Undefined), 
            new Compliance("Bio11", UID.Undefined), 
            new Compliance("Bio12", UID.Undefined), 
            new Compliance("Bio13", UID.Undefined), 
            new Compliance("Bio14", UID.Undefined), 
            new Compliance("Bio15", UID.Undefined), 
            new Compliance("Bio16", UID.Undefined), 
            new Compliance("Bio17", UID.Undefined), 
            new Compliance("Bio18", UID.Undefined), 
            new Compliance("Bio19", UID.Undefined), 
            new Compliance("Bio20", UID.Undefined), 
            new Compliance("Bio21", UID.Undefined), 
            new Compliance("Bio22", UID.Undefined), 
            new Compliance("Bio23", UID.Undefined), 
            new Compliance("Bio24", UID.Undefined), 
            new Compliance("Bio25", UID.Undefined), 
            new Compliance("Bio26", UID.Undefined), 
            new Compliance("Bio27", UID.Undefined), 
            new Compliance("Bio28", UID.Undefined), 
            new Compliance("Bio29", UID.Undefined), 
            new Compliance("Bio30", UID.Undefined), 
            new Compliance("Bio31", UID.Undefined), 
            new Compliance("Bio32", UID.Undefined), 
            new Compliance("Bio33", UID.Undefined), 
            new Compliance("Bio34", UID.Undefined), 
            new Compliance("Bio35", UID.Undefined), 
            new Compliance("Bio36", UID.Undefined), 
            new Compliance("Bio37", UID.Undefined), 
            new Compliance("Bio38", UID.Undefined), 
            new Compliance("A1", UID.AudioChannel1), 
            new Compliance("A2", UID.AudioChannel2), 
            new Compliance("GPF", UID.Undefined), 
            new Compliance("LABEL", UID.Label),
        };

        /// <summary>
        /// Selects the channel layout by device version, 0 to 100 inclusive. GetEeg9Uid checks this
        /// range itself, but GetWinEegUid indexes without a check, so a version outside it throws
        /// ArgumentOutOfRangeException there. For example, version 30 gives mType4 and 93 gives
        /// mType6.
        /// </summary>
        static private readonly List<Compliance[]> mComplianceWithVersion = new List<Compliance[]>
        {
            /*   0 */ mType1,
            /*   1 */ mType1,
            /*   2 */ mType1,
            /*   3 */ mType1,
            /*   4 */ mType1,
            /*   5 */ mType1,
            /*   6 */ mType1,
            /*   7 */ mType1,
            /*   8 */ mType1,
            /*   9 */ mType1,
            /*  10 */ mType1,
            /*  11 */ mType1,
            /*  12 */ mType1,
            /*  13 */ mType1,
            /*  14 */ mType1,
            /*  15 */ mType1,
            /*  16 */ mType1,
            /*  17 */ mType1,
            /*  18 */ mType1,
            /*  19 */ mType1,
            /*  20 */ mType2,
            /*  21 */ mType2,
            /*  22 */ mType1,
            /*  23 */ mType1,
            /*  24 */ mType2,
            /*  25 */ mType2,
            /*  26 */ mType2,
            /*  27 */ mType2,
            /*  28 */ mType1,
            /*  29 */ mType1,
            /*  30 */ mType4,
            /*  31 */ mType4,
            /*  32 */ mType1,
            /*  33 */ mType1,
            /*  34 */ mType1,
            /*  35 */ mType1,
            /*  36 */ mType2,
            /*  37 */ mType2,
            /*  38 */ mType3,
            /*  39 */ mType3,
            /*  40 */ mType1,
            /*  41 */ mType1,
            /*  42 */ mType1,
            /*  43 */ mType1,
            /*  44 */ mType1,
            /*  45 */ mType1,
            /*  46 */ mType1,
            /*  47 */ mType1,
            /*  48 */ mType1,
            /*  49 */ mType1,
            /*  50 */ mType1,
            /*  51 */ mType1,
            /*  52 */ mType1,
            /*  53 */ mType1,
            /*  54 */ mType1,
            /*  55 */ mType1,
            /*  56 */ mType1,
            /*  57 */ mType1,
            /*  58 */ mType1,
            /*  59 */ mType1,
            /*  60 */ mType1,
            /*  61 */ mType1,
            /*  62 */ mType1,
            /*  63 */ mType1,
            /*  64 */ mType1,
            /*  65 */ mType1,
            /*  66 */ mType1,
            /*  67 */ mType1,
            /*  68 */ mType1,
            /*  69 */ mType1,
            /*  70 */ mType3,
            /*  71 */ mType5,
            /*  72 */ mType3,
            /*  73 */ mType1,
            /*  74 */ mType3,
            /*  75 */ mType1,
            /*  76 */ mType1,
            /*  77 */ mType1,
            /*  78 */ mType1,
            /*  79 */ mType1,
            /*  80 */ mType1,
            /*  81 */ mType1,
            /*  82 */ mType1,
            /*  83 */ mType1,
            /*  84 */ mType1,
            /*  85 */ mType1,
            /*  86 */ mType1,
            /*  87 */ mType1,
            /*  88 */ mType1,
            /*  89 */ mType1,
            /*  90 */ mType1,
            /*  91 */ mType1,
            /*  92 */ mType1,
            /*  93 */ mType6,
            /*  94 */ mType6,
            /*  95 */ mType5,
            /*  96 */ mType5,
            /*  97 */ mType3,
            /*  98 */ mType1,
            /*  99 */ mType3,
            /* 100 */ mType1,
        };

        /// <summary>
        /// High channel codes: position i stands for code 0x100 + i, over 89 positions (0 to 88).
        /// UID.NotExist marks empty positions, and GetEeg9Uid turns those into UID.Undefined.
        /// GetHigerCodeIndex(UID.NotExist), however, matches position 0 and returns 0x100.
        /// </summary>
        static public readonly List<UID> HigherCodes = new List<UID> 
        {
            UID.NotExist, //   0
            UID.NotExist, //   1
            UID.NotExist, //   2
            UID.Fp1,      //   3
            UID.Fpz,      //   4
            UID.Fp2,      //   5
            UID.NotExist, //   6
            UID.AF7,      //   7
            UID.NotExist, //   8
            UID.AF3,      //   9
            UID.NotExist, //  10
            UID.AFz,      //  11
            UID.NotExist, //  12
            UID.AF4,      //  13
            UID.NotExist, //  14
            UID.AF8,      //  15
            UID.NotExist, //  16
            UID.F9,       //  17
            UID.F7,       //  18
            UID.F5,       //  19
            UID.F3,       //  20
            UID.F1,       //  21
            UID.Fz,       //  22
            UID.F2,       //  23
            UID.F4,       //  24
            UID.F6,       //  25
            UID.F8,       //  26
            UID.F10,      //  27
            UID.FT9,      //  28
            UID.FT7,      //  29
            UID.FC5,      //  30
            UID.FC3,      //  31
            UID.FC1,      //  32
            UID.FCz,      //  33
            UID.FC2,      //  34
            UID.FC4,      //  35
            UID.FC6,      //  36
            UID.FT8,      //  37
            UID.FT10,     //  38
            UID.NotExist, //  39
            UID.T7,       //  40
            UID.C5,       //  41
            UID.C3,       //  42
            UID.C1,       //  43
            UID.Cz,       //  44
            UID.C2,       //  45
            UID.C4,       //  46
            UID.C6,       //  47
            UID.T8,       //  48
            UID.NotExist, //  49
            UID.TP9,      //  50
            UID.TP7,      //  51
            UID.CP5,      //  52
            UID.CP3,      //  53
            UID.CP1,      //  54
            UID.CPz,      //  55
            UID.CP2,      //  56
            UID.CP4,      //  57
            UID.CP6,      //  58
            UID.TP8,      //  59
            UID.TP10,     //  60
            UID.P9,       //  61
            UID.T5,       //  62
            UID.P5,       //  63
            UID.P3,       //  64
            UID.P1,       //  65
            UID.Pz,       //  66
            UID.P2,       //  67
            UID.P4,       //  68
            UID.P6,       //  69
            UID.T6,       //  70
            UID.P10,      //  71
            UID.PO9,      //  72
            UID.PO7,      //  73
            UID.NotExist, //  74
            UID.PO3,      //  75
            UID.NotExist, //  76
            UID.POz,      //  77
            UID.NotExist, //  78
            UID.PO4,      //  79
            UID.NotExist, //  80
            UID.PO8,      //  81
            UID.PO10,     //  82
            UID.O1,       //  83
            UID.Oz,       //  84
            UID.O2,       //  85
            UID.I1,       //  86
            UID.Iz,       //  87
            UID.I2        //  88
        };

        // new UID/old bit lookup table. Index=New-channel-UId, Value = old-channel-bit
        static public Point[] CodeMatrix = new Point[] 
        {     /* 0 */ new Point((int)UID.Ref, 0x20),
              /* 1 */ new Point((int)UID.Av, 0x21),
              /* 2 */ new Point((int)UID.AvL, 0x22),
              /* 3 */ new Point((int)UID.AvR, 0x23),
              /* 4 */ new Point(64, 0x2a),
              /* 5 */ new Point(65, 0x2b),
              /* 6 */ new Point(66, 0x2d),
              /* 7 */ new Point(67, 0x2e),
              /* 8 */ new Point(68, 0x2f),
              /* 9 */ new Point(69, 0x30),
              /* 10 */ new Point(70, 0x31),
              /* 11 */ new Point(71, 0x32),
              /* 12 */ new Point((int)UID.Fp1,  0x00),
              /* 13 */ new Point((int)UID.Fp2,  0x01),
              /* 14 */ new Point((int)UID.F7,   0x02),
              /* 15 */ new Point((int)UID.F3,   0x03),
              /* 16 */ new Point((int)UID.Fz,   0x04),
              /* 17 */ new Point((int)UID.F4,   0x05),
              /* 18 */ new Point((int)UID.F8,   0x06),
              /* 19 */ new Point((int)UID.T3,   0x07),
              /* 20 */ new Point((int)UID.C3,   0x08),
              /* 21 */ new Point((int)UID.Cz,   0x09),
              /* 22 */ new Point((int)UID.C4,   0x0a),
              /* 23 */ new Point((int)UID.T4,   0x0b),
              /* 24 */ new Point((int)UID.T5,   0x0c),
              /* 25 */ new Point((int)UID.P3,   0x0d),
              /* 26 */ new Point((int)UID.Pz,   0x0e),
              /* 27 */ new Point((int)UID.P4,   0x0f),
              /* 28 */ new Point((int)UID.T6,   0x10),
              /* 29 */ new Point((int)UID.O1,   0x11),
              /* 30 */ new Point((int)UID.O2,   0x12),
              /* 31 */ new Point((int)UID.Fpz,  0x17),
              /* 32 */ new Point((int)UID.Oz,   0x16),
              /* 33 */ new Point((int)UID.Pg1,  0x13),
              /* 34 */ new Point((int)UID.Pg2,  0x14),
              /* 35 */ new Point((int)UID.FT7,  0x13),
              /* 36 */ new Point((int)UID.FC3,  0x14),
              /* 37 */ new Point((int)UID.FCz,  0x15),
              /* 38 */ new Point((int)UID.FC4,  0x18),
              /* 39 */ new Point((int)UID.FT8,  0x19),
              /* 40 */ new Point((int)UID.TP7,  0x1a),
              /* 41 */ new Point((int)UID.CP3,  0x1b),
              /* 42 */ new Point((int)UID.CPz,  0x1c),
              /* 43 */ new Point((int)UID.CP4,  0x1d),
              /* 44 */ new Point((int)UID.TP8,  0x1e),
              /* 45 */ new Point(253,  0x26),
              /* 46 */ new Point((int)UID.A1,   0x24),
              /* 47 */ new Point((int)UID.A2,   0x25),
              /* 48 */ new Point((int)UID.AvW,  0x27),
        };

        /// <summary>
        /// Name-to-UID pairs searched by GetUidByWinEegStrUid and GetStrUidByWinEegUid. The names
        /// are distinct but the UIDs repeat (Bio2, Bio3, Oz, Fpz), and the reverse search returns
        /// the first match, so UID.Bio3 gives Bio12 and UID.Bio2 gives EXT1. Ad8 and AA carry each
        /// other's UID here, so UID.AA gives Ad8.
        /// </summary>
        static public Compliance[] CodeMatrixUids = new Compliance[]
        {         new Compliance("Ref", UID.Ref),
                  new Compliance("Av", UID.Av),
                  new Compliance("AvL", UID.AvL),
                  new Compliance("AvR", UID.AvR),
                  new Compliance("ECG", UID.Bio1),
                  new Compliance("EXT1", UID.Bio2),
                  new Compliance("Bio12", UID.Bio3),
                  new Compliance("Bio1-2", UID.Bio2),
                  new Compliance("Bio3", UID.Bio3),
                  new Compliance("Bio34", UID.Bio4),
                  new Compliance("Bio3-4", UID.Bio3),
                  new Compliance("Bio4", UID.Bio4),
                  new Compliance("Bio5", UID.Bio5),
                  new Compliance("Bio6", UID.Bio6),
                  new Compliance("Bio7", UID.Bio7),
                  new Compliance("Bio8", UID.Bio8),
                  new Compliance("Fp1", UID.Fp1),
                  new Compliance("Fp2", UID.Fp2),
                  new Compliance("F7", UID.F7),
                  new Compliance("F3", UID.F3),
                  new Compliance("Fz", UID.Fz),
                  new Compliance("F4", UID.F4),
                  new Compliance("F8", UID.F8),
                  new Compliance("T3", UID.T3),
                  new Compliance("C3", UID.C3),
                  new Compliance("Cz", UID.Cz),
                  new Compliance("C4", UID.C4),
                  new Compliance("T4", UID.T4),
                  new Compliance("T5", UID.T5),
                  new Compliance("P3", UID.P3),
                  new Compliance("Pz", UID.Pz),
                  new Compliance("P4", UID.P4),
                  new Compliance("T6", UID.T6),
                  new Compliance("O1", UID.O1),
                  new Compliance("O2", UID.O2),
                  new Compliance("Fpz", UID.Fpz),
                  new Compliance("CPz", UID.CPz),
                  new Compliance("Oz", UID.Oz),
                  new Compliance("Pg1", UID.Pg1),
                  new Compliance("Pg2", UID.Pg2),
                  new Compliance("C12", UID.FCz),
                  new Compliance("Cb", UID.Cb),
                  new Compliance("CP4", UID.CP4),
                  new Compliance("FT7", UID.FT7),
                  new Compliance("Ad2", UID.Oz),
                  new Compliance("Ad3", UID.FC4),
                  new Compliance("Ad4", UID.FT8),
                  new Compliance("Ad5", UID.TP7),
                  new Compliance("Ad6", UID.CP3),
                  new Compliance("Ad7", UID.Fpz),
                  new Compliance("Ad8", UID.AA),
                  new Compliance("AA", UID.Ad8),
                  new Compliance("Ad9", UID.TP8),
                  new Compliance("LABEL", UID.Label),
        };

        /// <summary>
        /// X is a low-cut frequency and Y its old code, read by GetOldValueByNew: 0.3 gives 0, 0.5
        /// gives 1, 1 gives 2 and 0 gives 3. A frequency missing from the table also comes back as
        /// 0.
        /// </summary>
        static public PointF[] LowCutsMatrix = new PointF[] 
        {
            new PointF( 0.3f, 0),
            new PointF( 0.5f, 1),
            new PointF( 1, 2),
            new PointF( 0, 3),
        };

        /// <summary>
        /// Same layout for high cuts: 35 gives 0, 70 gives 1 and 150 gives 2. An absent value also
        /// yields 0, the same result as 35.
        /// </summary>
        static public PointF[] HighCutsMatrix = new PointF[] 
        {
            new PointF( 35, 0),
            new PointF( 70, 1),
            new PointF( 150, 2),
        };

        static public double[] LowPass = new double[] { 35, 70, 150 };
        static public double[] HighPass = new double[] { 0.3, 0.5, 1.0 };
        #endregion




        static public double[] LowCutFilterValues = new double[] { 0.08, 0.16, 0.32, 0.53, 1.6, 5.3 };
        /// <summary>
        /// The position is the low-cut index used by GetLowCutIndex. GetLowCutFreq returns the same
        /// values through its switch, so the two methods are inverses only while this array and
        /// that switch hold equal values.
        /// </summary>
        static public double[] EegLowCutFreq = new double[] { 0.0, 0.016, 0.032, 0.053, 0.16, 0.53, 1.6, 5.3, 0.045 };
        /// <summary>
        /// The position is the high-cut index searched by GetHighCutIndex. Position 4 holds 0,
        /// while GetHighCutFreq(4) returns 150. As a result, GetHighCutIndex(0) gives 4, and
        /// GetHighCutIndex(150) finds no match and gives the default 0.
        /// </summary>
        static public double[] EegHighCutFreq = new double[] { 15.0, 30.0, 50.0, 70.0, 0, 0.5, 1.5 };
        #endregion

        #region Convertation functions

        /// <summary>
        /// Device detection
        /// </summary>
        /// <param name="Version">Device version as read from device</param>
        /// <returns>If device has DC connection</returns>
        static public bool IsDCDevice(int Version)
        {
            // Only RalvidorDcDevicesVersions is checked. The emulator list does not count here.
            foreach (int ver in RalvidorDcDevicesVersions)
                if (ver == Version)
                    return true;
            return false;
        }


        /// <summary>
        /// Number of version suported by WinEEG
        /// </summary>
        static public List<int> Versions
        {
            get
            {
                // A new list is built on every read, so callers may change it without touching the
                // group arrays. With the current arrays it holds 40 versions in group order, the
                // 202 FTDI versions first.
                var list = new List<int>();
                list.AddRange(Ralvidor202FtdiVersions);
                list.AddRange(Ralvidor202UsbVersions);
                list.AddRange(Ralvidor201MFtdiVersions);
                list.AddRange(Ralvidor201FtdiVersions);
                list.AddRange(Ralvidor201UsbVersions);
                list.AddRange(Ralvidor201Versions);
                return list;
            }
        }

        /// <summary>
        /// Converts GARLARA version into WinEEG-compatible ( 16 ver for example )
        /// </summary>
        /// <param name="iVersion">Version number from GARLARA file</param>
        static public int TransformVersionToWinEeg(int iVersion)
        {
            // Each case group maps to one WinEEG version number: for example, 3 gives 0x10 (16)
            // and 33 gives 0x15 (21). Versions with no case, such as 42, 43, negative values or
            // any value above 54, fall to the default 0x1C, the same value version 38 gets.
            switch (iVersion)
            {
                case 3:
                case 10:
                case 11:
                case 0:
                case 1:
                case 2:
                case 19:
                case 20:
                    return 0x010;
                case 4:
                case 12:
                case 13:
                case 5:
                    return 0x011;
                case 18:
                case 9:
                case 23:
                case 25:
                case 8:
                case 17:
                case 15:
                    return 0x012;
                case 6:
                case 14:
                case 21:
                case 22:
                case 24:
                case 16:
                case 7:
                    return 0x013;
                case 33:
                    return 0x015;
                case 27:
                case 28:
                case 31:
                    return 0x016;
                case 26:
                case 29:
                case 30:
                case 32:
                    return 0x017;
                case 34:
                case 35:
                    return 0x019;
                case 37:
                    return 0x01A;
                case 38:
                    return 0x01C;
                case 39:
                    return 0x01D;
                case 40:
                case 41:
                    return 0x01E;
                case 36:
                    return 0x020;
                case 44:
                case 45:
                case 46:
                case 47:
                case 48:
                case 49:
                    return 0x021;
                case 50:
                case 52:
                case 53:
                case 54:
                    return 0x024;
                case 51:
                    return 0x025;
                default:
                    return 0x01C;
            }
        }

        /// <summary>
        /// Returns the cutoff frequency for a stored low-cut index and version. It gives
        /// double.MinValue when the version has no table or both index attempts miss, and 0 when
        /// the text after the parenthesis does not parse.
        /// </summary>
        static public double GetLowCutValue(int iLowCut, int iVersion)
        {
            string strLowCut = String.Empty;
            // Kept as the result on the failure paths that never reach TryParse. A failed TryParse
            // overwrites it with 0.
            double dLowCut = double.MinValue;

            try
            {
                // Throws for a version outside 0 to 100, and the outer catch then returns
                // double.MinValue.
                string[] LowCutType = LowCutVersions[iVersion];

                // Only DC devices and DC emulators index the table directly; all other versions
                // add 4. For example, version 3 (LowCutType3) turns index 1 into 5, reads 0.3
                // (0.53 and returns 0.53, while version 38 with index 1 reads 10.0 (0.016 and
                // returns 0.016.
                if (!RalvidorDcDevicesVersions.Contains(iVersion)
                    && !RalvidorDcEmulatorsVersions.Contains(iVersion))
                    iLowCut += 4;
                try
                {
                    // An index past the 9 entries, or a negative one, throws here, and the catch
                    // below retries 4 lower.
                    strLowCut = LowCutType[iLowCut];
                }
                catch (Exception)
                {
                    // The second attempt is 4 below the first, which for a non-DC version undoes
                    // the shift. For example, index 6 becomes 10, which is past the end, so entry
                    // 6 (1.6) is read instead. For a DC version it reads 4 below the index given.
                    try { strLowCut = LowCutType[iLowCut - 4]; }
                    catch (Exception ex) { ex.ToString(); }
                }

                // Splits at the parenthesis, and RemoveEmptyEntries drops empty pieces. An entry
                // such as DC   (0 gives exactly two parts, and text with no parenthesis gives
                // fewer, which skips the parse.
                string[] sps = strLowCut.Split("(".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (sps.Length == 2)
                {
                    // The second part is the frequency text, for example 0.016, without the label
                    // in front of it.
                    strLowCut = sps[1];
                    // The table text uses a decimal point, so it is parsed with the invariant
                    // culture regardless of the current culture.
                    if (Double.TryParse(strLowCut, NumberStyles.Float, CultureInfo.InvariantCulture, out dLowCut))
                        return dLowCut;
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
            return dLowCut;
        }

        /// <summary>
        /// Picks the table entry whose parsed frequency lies nearest to iLowCutValue and returns
        /// that entry's position in the table.
        /// </summary>
        static public int GetWinEegLowCut(double iLowCutValue, int iVersion)
        {
            int iLowCutIndex = 0;

            // The table is chosen through RalvidorVersionsCompliances[iVersion], not by iVersion
            // itself. iVersion must therefore lie within 0..52, or an exception is thrown.
            string[] LowCutType = LowCutVersions[RalvidorVersionsCompliances[iVersion]];

            double cutValue;
            // Starts above any real difference, so the first entry that parses is always taken.
            // The result stays 0 only if nothing parses, entry 0 is nearest, or the value is NaN,
            // since a NaN comparison never succeeds.
            double minDifference = Int32.MaxValue;
            // The strict less-than keeps the earlier entry on a tie. Version 0 maps through 16 to
            // LowCutType3: for 0.3 the nearest entry is 0.32 at position 4, and for 0.04 position
            // 8 (0.045, off by 0.005) beats position 2 (0.032, off by 0.008).
            for (int iIndex = 0; iIndex < LowCutType.Length; iIndex++)
            {
                // Same invariant-culture parse as GetLowCutValue.
                if (Double.TryParse(LowCutType[iIndex].Substring(LowCutType[iIndex].IndexOf("(") + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out cutValue) && Math.Abs(cutValue - iLowCutValue) < minDifference)
                {
                    iLowCutIndex = iIndex;
                    minDifference = Math.Abs(cutValue - iLowCutValue);
                }
            }
            // The result is the plain table position. It does not apply the +4 shift that
            // GetLowCutValue adds for non-DC versions.
            return iLowCutIndex;
        }

        /// <summary>
        /// The application may work with several equipment types
        /// </summary>
        static private EquipmentType GetEquipmentType(int iVersion)
        {
            // The groups share no version, so the order of these checks does not change the
            // result. A version found in no group gives EquipmentType.None.
            if (Ralvidor202FtdiVersions.Contains(iVersion))
                return EquipmentType.Ralvidor202Ftdi;
            if (Ralvidor202UsbVersions.Contains(iVersion))
                return EquipmentType.Ralvidor202Usb;
            if (Ralvidor201MFtdiVersions.Contains(iVersion))
                return EquipmentType.Ralvidor201MFtdi;
            if (Ralvidor201FtdiVersions.Contains(iVersion))
                return EquipmentType.Ralvidor201Ftdi;
            if (Ralvidor201UsbVersions.Contains(iVersion))
                return EquipmentType.Ralvidor201Usb;
            if (Ralvidor201Versions.Contains(iVersion))
                return EquipmentType.Ralvidor201;
            return EquipmentType.None;
        }

        /// <summary>
        /// Linear search of HigherCodes in which the first match wins; its position plus 0x100 is
        /// the code, so UID.Fz at position 22 gives 278. Returns -1 when the UID is absent.
        /// </summary>
        static public short GetHigerCodeIndex(UID uid)
        {
            for (int i = 0; i < HigherCodes.Count; i++)
                if (HigherCodes[i] == uid) return (short)(i + WinEegConst);
            return -1;
        }

        /// <summary>
        /// Decodes a channel code for a version: low codes index the version's layout, and codes
        /// from 0x100 index HigherCodes. Everything else, including codes between the layout length
        /// and 0x100 and any code paired with a version outside 0 to 100, gives UID.Undefined.
        /// </summary>
        static public UID GetEeg9Uid(int iCode, int iVersion)
        {
            if (iVersion >= 0 && iVersion < mComplianceWithVersion.Count)
            {
                // The layouts have 82 entries, so codes 0 to 81 take this path; for version 0,
                // code 42 gives UID.Bio1, named ECG.
                if (iCode >= 0 && iCode < mComplianceWithVersion[iVersion].Length) // if low code
                {
                    return mComplianceWithVersion[iVersion][iCode].Eeg9Uid; // low code
                }
                // Reached only for codes outside the layout. For example, code 300 gives
                // HigherCodes[44], which is UID.Cz.
                if (iCode >= WinEegConst) // high WinEEG code
                {
                    int hindex = iCode - WinEegConst;
                    if ((hindex >= 0) && (hindex < HigherCodes.Count))
                    {
                        var huid = HigherCodes[hindex];
                        // NotExist slots, such as code 0x100 + 6, fall through to UID.Undefined
                        // instead of being returned.
                        if (huid != UID.NotExist)
                            return huid;
                    }
                }
            }
            return UID.Undefined;
        }
        /// <summary>
        /// Only codes strictly above 0x100 are looked up by name, through
        /// UIDDefaultsEx.GetUIDByName with false as the second argument. Code 0x100 itself and
        /// every lower code give UID.NotExist without any lookup.
        /// </summary>
        static public UID GuessHighUIDByName(int Code, String name) 
        {
            if (Code > Transformer.WinEegConst)
            {
                return UIDDefaultsEx.GetUIDByName(name, false);
            }
            return UID.NotExist;
        }

        /// <summary>
        /// Reverse of the low-code lookup: finds the first layout position whose UID equals
        /// iGarlaraUid, returns that position and writes its name into iEegChannelName. High codes
        /// are never produced here, and when nothing matches it returns -1 and leaves the name
        /// unchanged.
        /// </summary>
        static public int GetWinEegUid(UID iGarlaraUid, ref string iEegChannelName, int iVersion)
        {
            int nUid = -1;
            // There is no range check here: a version outside 0 to 100 throws
            // ArgumentOutOfRangeException from the list indexer.
            Compliance[] currentCompliance = mComplianceWithVersion[iVersion];
            for (int iIndex = 0; iIndex < currentCompliance.Length; iIndex++)
            {
                // Because of the break, duplicate UIDs resolve to the lowest code. UID.Oz gives 22
                // (Oz) rather than 25 (Ad2), and UID.Undefined gives 24 (Ad1) for a version using
                // mType1.
                if (currentCompliance[iIndex].Eeg9Uid == iGarlaraUid)
                {
                    nUid = iIndex;
                    iEegChannelName = currentCompliance[iIndex].StrWinEegUid;
                    break;
                }
            }
            return nUid;
        }

        /// <summary>
        /// Returns 1 for 202 versions, 0 for 201 versions and for any version from 1 to 30, and -1
        /// otherwise. For example, 35 gives 1, 2 gives 0 even though it is in no group, and 0, 31
        /// or 100 give -1.
        /// </summary>
        static public int GetAlignIndex(int iVersion)
        {
            int iAlignIndex = -1;
            if (Ralvidor202FtdiVersions.Contains(iVersion) || Ralvidor202UsbVersions.Contains(iVersion))
                iAlignIndex = 1;
            // Runs after the 202 check and would overwrite its result. No 202 version lies in 1 to
            // 30 or in a 201 group, though, so those versions keep 1.
            if (Ralvidor201FtdiVersions.Contains(iVersion)
                || Ralvidor201MFtdiVersions.Contains(iVersion)
                || Ralvidor201UsbVersions.Contains(iVersion)
                || Ralvidor201Versions.Contains(iVersion)
                || (iVersion >= 1 && iVersion <= 30))
                iAlignIndex = 0;
            return iAlignIndex;
        }

        /// <summary>
        /// Turns a stored notch code from 0 to 12 into a filter: code 0 passes 0 and 0, codes 1 to
        /// 3 pass 50 and codes 4 to 6 pass 60, each with 5, 10 and 15 as the second value. Codes 7
        /// to 12 repeat 1 to 6 exactly, flags included, and any other code gives null.
        /// </summary>
        static public SoftFilter? GetSoftFilterByOldCode(int iNotchIndex)
        {
            // SoftFilter is a value type, since the method returns it as nullable, so SetValues
            // fills this local copy, and that copy is what gets returned.
            SoftFilter filter = default(SoftFilter);
            switch (iNotchIndex)
            {
                case 0: filter.SetValues(0, 0, FilterFlags.None); break;
                case 1: filter.SetValues(50, 5, FilterFlags.None); break;
                case 2: filter.SetValues(50, 10, FilterFlags.None); break;
                case 3: filter.SetValues(50, 15, FilterFlags.None); break;
                case 4: filter.SetValues(60, 5, FilterFlags.None); break;
                case 5: filter.SetValues(60, 10, FilterFlags.None); break;
                case 6: filter.SetValues(60, 15, FilterFlags.None); break;
                case 7: filter.SetValues(50, 5, FilterFlags.None); break;
                case 8: filter.SetValues(50, 10, FilterFlags.None); break;
                case 9: filter.SetValues(50, 15, FilterFlags.None); break;
                case 10: filter.SetValues(60, 5, FilterFlags.None); break;
                case 11: filter.SetValues(60, 10, FilterFlags.None); break;
                case 12: filter.SetValues(60, 15, FilterFlags.None); break;
                default: return null;
            }
            return filter;
        }

        /// <summary>
        /// Inverse of GetSoftFilterByOldCode: matches Freq and Delta exactly against six pairs to
        /// get 1 to 6, then adds 6 when any flag bit in 0xFF00 is set. For example, 50 and 10 with
        /// such a flag gives 8.
        /// </summary>
        static public short GetEegNotchIndexByFrequency(SoftFilter iSoftFilter)
        {
            short NotchIndex = 0;
            // Convert.ToInt32 with base 16 reads FF00 as 65280, so only the second byte of the
            // flags decides whether the result is shifted up by 6.
            bool BandOn = ((int)iSoftFilter.Flags & Convert.ToInt32("FF00", 16)) > 0;
            // Unknown pairs keep 0, so they end as 0, or as 6 with a band flag, which is the same
            // index that 60 and 15 get without one.
            if (iSoftFilter.Freq == 0 && iSoftFilter.Delta == 0)
                NotchIndex = 0;
            else if (iSoftFilter.Freq == 50 && iSoftFilter.Delta == 5)
                NotchIndex = 1;
            else if (iSoftFilter.Freq == 50 && iSoftFilter.Delta == 10)
                NotchIndex = 2;
            else if (iSoftFilter.Freq == 50 && iSoftFilter.Delta == 15)
                NotchIndex = 3;
            else if (iSoftFilter.Freq == 60 && iSoftFilter.Delta == 5)
                NotchIndex = 4;
            else if (iSoftFilter.Freq == 60 && iSoftFilter.Delta == 10)
                NotchIndex = 5;
            else if (iSoftFilter.Freq == 60 && iSoftFilter.Delta == 15)
                NotchIndex = 6;

            // If FilterFlags.None has none of the bits 0xFF00 set, a filter built from codes 7 to
            // 12 by GetSoftFilterByOldCode comes back here as 1 to 6.
            if (BandOn)
                NotchIndex += 6;

            return NotchIndex;
        }

        /// <summary>
        /// Exact search of EegHighCutFreq. An unmatched frequency returns 0, the same index as 15,
        /// so a caller cannot tell the two apart.
        /// </summary>
        static internal int GetHighCutIndex(double freq)
        {
            int index = 0;
            for (int iIndex = 0; iIndex < EegHighCutFreq.Length; iIndex++)
            {
                if (EegHighCutFreq[iIndex] == freq)
                {
                    index = iIndex;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Exact search of EegLowCutFreq with two special results: 2 maps to 3 before any search,
        /// and a frequency not in the list, such as 0.32, yields 4. For example, 0.53 gives 5 and
        /// 0.045 gives 8.
        /// </summary>
        static public int GetLowCutIndex(double freq)
        {
            int index = 4;
            if (freq == 2)
                index = 3;
            else for (int iIndex = 0; iIndex < EegLowCutFreq.Length; iIndex++)
                {
                    if (EegLowCutFreq[iIndex] == freq)
                    {
                        index = iIndex; break;
                    }
                }
            return index;
        }

        /// <summary>
        /// Returns the EegLowCutFreq value for indices 1 to 8; index 0 and every index outside that
        /// range both give 0.
        /// </summary>
        static public double GetLowCutFreq(int iLowCutIndex, int version)
        {
            switch (iLowCutIndex)
            {
                case 1: return 0.016;
                case 2: return 0.032;
                case 3: return 0.053;
                case 4: return 0.16;
                case 5: return 0.53;
                case 6: return 1.6;
                case 7: return 5.3;
                case 8: return 0.045;
                default: return 0;
            }
        }

        /// <summary>
        /// Maps indices 0 to 6 to frequencies, and any other index gives 0. Index 4 gives 150 here,
        /// while the reverse search in GetHighCutIndex uses EegHighCutFreq, where position 4 is 0.
        /// </summary>
        static public double GetHighCutFreq(int iHighIndex)
        {
            switch (iHighIndex)
            {
                case 0: return 15;
                case 1: return 30;
                case 2: return 50;
                case 3: return 70;
                case 4: return 150;
                case 5: return 0.5;
                case 6: return 1.5;
                default: return 0;
            }
        }

        /// <summary>
        /// String.Equals compares ordinally and case-sensitively, so fp1 does not match Fp1. The
        /// loop does not stop at a match, so if a name appeared twice the last entry would win; an
        /// unknown name gives UID.Undefined.
        /// </summary>
        static public UID GetUidByWinEegStrUid(string iStrUid)
        {
            UID garlaraUid = UID.Undefined;
            for (int index = 0; index < CodeMatrixUids.Length; index++)
            {
                if (String.Equals(CodeMatrixUids[index].StrWinEegUid, iStrUid))
                    garlaraUid = CodeMatrixUids[index].Eeg9Uid;
            }
            return garlaraUid;
        }

        /// <summary>
        /// Returns the first name carrying the UID, so UID.Bio3 gives Bio12 even though Bio3 is
        /// also listed. A round trip from name to UID and back can therefore change the name, and
        /// an unknown UID gives String.Empty.
        /// </summary>
        static public string GetStrUidByWinEegUid(UID iUid)
        {
            for (int index = 0; index < CodeMatrixUids.Length; index++)
            {
                if (CodeMatrixUids[index].Eeg9Uid == iUid)
                    return CodeMatrixUids[index].StrWinEegUid;
            }
            return String.Empty;
        }

        /// <returns>old bit in BIO register.</returns>
        static public UID GetOldUidByNew(int iNewUid)
        {
            // Searches the X values of CodeMatrix, not the array index, and returns the matching Y
            // cast to UID, so the result holds an old bit number rather than a channel UID. For
            // example, UID.Cz gives (UID)0x09. Bit 0x13 is shared by Pg1 and FT7 and 0x14 by Pg2
            // and FC3, so those pairs cannot be told apart afterwards.
            for (int iIndex = 0; iIndex < CodeMatrix.Length; iIndex++)
            {
                if (CodeMatrix[iIndex].X == iNewUid)
                    return (UID)CodeMatrix[iIndex].Y;
            }
            return UID.Undefined;
        }

        /// <summary>
        /// Compares X against iNewValue by exact float equality and returns Y truncated to int, or
        /// 0 when nothing matches. With LowCutsMatrix, 1 gives 2, while 0.7 gives 0, the same as
        /// 0.3.
        /// </summary>
        static public int GetOldValueByNew(PointF[] iPoints, float iNewValue)
        {
            for (int iIndex = 0; iIndex < iPoints.Length; iIndex++)
            {
                if (iPoints[iIndex].X == iNewValue)
                    return (int)iPoints[iIndex].Y;
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Clamps each value to the short range, then truncates toward zero: 40000 gives 32767 and
        /// -1.7 gives -1. An empty array gives an empty result.
        /// </summary>
        static internal short[] FloatArrToShortArr(float[] f)
        {
            short[] sh = new short[f.Length];
            for (int i = 0; i < f.Length; i++)
            {
                if (f[i] > 32767)
                    sh[i] = 32767;
                else if (f[i] < -32768)
                    sh[i] = -32768;
                else sh[i] = (short)f[i];
            }
            return sh;
        }

        /// <summary>
        /// Writes two bytes per sample in BitConverter's machine byte order, with sample i at
        /// offsets 2i and 2i + 1. Unlike FloatArrToShortArr, values are not clamped before the cast
        /// to Int16.
        /// </summary>
        static internal byte[] FloatArrToShortBytes(float[] f)
        {
            byte[] sh = new byte[f.Length * 2];
            byte[] shSingle;
            for (int i = 0; i < f.Length; i++)
            {
                shSingle = BitConverter.GetBytes((Int16)f[i]);
                sh[2 * i] = shSingle[0];
                sh[2 * i + 1] = shSingle[1];
            }
            return sh;
        }

        /// <summary>
        /// Writes four bytes per float, with sample i at offsets 4i to 4i + 3 in BitConverter's
        /// machine byte order, so the output is exactly four times the input length.
        /// </summary>
        static internal byte[] FloatArrToFloatBytes(float[] f)
        {
            byte[] sh = new byte[f.Length * 4];
            byte[] shSingle;
            for (int i = 0; i < f.Length; i++)
            {
                shSingle = BitConverter.GetBytes(f[i]);
                sh[4 * i] = shSingle[0];
                sh[4 * i + 1] = shSingle[1];
                sh[4 * i + 2] = shSingle[2];
                sh[4 * i + 3] = shSingle[3];
            }
            return sh;
        }

        /// <summary>
        /// Extracts one channel from frame-interleaved data whose samples are 4-byte ints or 2-byte
        /// shorts, returning 2 bytes per sample. index must be below numChans, and numChans must
        /// not be 0, or the modulo throws.
        /// </summary>
        static public byte[] GetOneChannelInputData(byte[] data, int numChans, int index, bool ints)
        {
            int bytes = ints ? 4 : 2;
            // Returns null when the length does not divide by numChans or by the sample size. The
            // two checks are separate, so leftover bytes can still be dropped by the integer
            // division below.
            if (data.Length % numChans != 0 || data.Length % bytes != 0) return null;
            // For example, 24 bytes with 3 channels of ints gives 24 / 3 / 4 = 2 samples per
            // channel.
            int elem = data.Length / numChans / bytes;
            byte[] newData = new byte[elem * 2];
            if (ints)
            {
                Int32 val;
                for (int iIndex = 0; iIndex < elem; iIndex++)
                {
                    // Byte offset of frame iIndex, channel index: with 3 channels and index 1, the
                    // two reads start at bytes 4 and 16.
                    val = (BitConverter.ToInt32(data, (iIndex * numChans + index) * bytes));

                    // Clamps to the Int16 range, so 70000 becomes 32767 and is written as FF 7F.
                    if (val > Int16.MaxValue)
                        val = Int16.MaxValue;
                    if (val < Int16.MinValue)
                        val = Int16.MinValue;

                    // Writes the low byte first whatever the machine order is, so -2 (0xFFFFFFFE)
                    // is written as FE FF.
                    newData[2 * iIndex + 1] = (byte)(((int)val & 0xFF00) >> 8);
                    newData[2 * iIndex] = (byte)((int)val & 0x00FF);
                }
            }
            else
                for (int iIndex = 0; iIndex < elem; iIndex++)
                {
                    // Short samples are copied byte for byte, keeping the source byte order.
                    newData[2 * iIndex] = data[iIndex * numChans * bytes + index * bytes];
                    newData[2 * iIndex + 1] = data[iIndex * numChans * bytes + index * bytes + 1];
                }
            return newData;
        }

        /// <summary>
        /// Splits frame-interleaved samples into one array per channel: {a0, b0, a1, b1} with 2
        /// channels gives {a0, a1} and {b0, b1}. Returns null when the length is not a multiple of
        /// numChans, and numChans 0 throws on the modulo.
        /// </summary>
        static public short[][] SplitIntoChannels(short[] data, int numChans)
        {
            if (data.Length % numChans != 0) return null;
            int elem = data.Length / numChans;
            short[][] newData = new short[numChans][];
            for (int j = 0; j < numChans; j++) newData[j] = new short[elem];
            for (int i = 0; i < elem; i++)
            {
                for (int j = 0; j < numChans; j++)
                {
                    newData[j][i] = data[i * numChans + j];
                }
            }
            return newData;
        }

        /// <summary>
        /// Inserts one event value after each frame, so the output stride is numChans + 1: data
        /// {a0, b0, a1, b1}, events {e0, e1} and 2 channels give {a0, b0, e0, a1, b1, e1}. Returns
        /// null unless the frame count equals eve.Length.
        /// </summary>
        static internal float[] MergeDataAndEvent(float[] data, short[] eve, int numChans)
        {
            if (data.Length % numChans != 0 || data.Length / numChans != eve.Length) return null;
            float[] newData = new float[data.Length + eve.Length];
            for (int i = 0; i < data.Length / numChans; i++)
            {
                // i * numChans + j + i equals i * (numChans + 1) + j, the slot of channel j in
                // output frame i.
                for (int j = 0; j < numChans; j++)
                    newData[i * numChans + j + i] = data[i * numChans + j];
                // (i + 1) * numChans + i is the last slot of output frame i, and the short event
                // value is widened to float there.
                newData[(i + 1) * numChans + i] = eve[i];
            }
            return newData;
        }

        /// <summary>
        /// Chooses a filter set from the GetAlignIndex result, the version and the channel count.
        /// With align 0, versions 50, 51, 52, 28 and 29 or 30 take 8, 6, 7, 5 and 4 before the
        /// channel count is looked at; otherwise 19 channels give 2, 21 give 3 and any other count
        /// gives 0. Any align other than 0 or 1, such as -1, gives 0.
        /// </summary>
        static public int GetFilterSetIndex(int iAlignIndex, int iVersion, int iChannelsCount)
        {
            int iFilterSetIndex = 0;
            if (iAlignIndex == 0)
            {
                if (iVersion == 50)
                    iFilterSetIndex = 8;
                else if (iVersion == 51)
                    iFilterSetIndex = 6;
                else if (iVersion == 52)
                    iFilterSetIndex = 7;
                else if (iVersion == 28)
                    iFilterSetIndex = 5;
                else if (iVersion == 29 || iVersion == 30)
                    iFilterSetIndex = 4;
                else if (iChannelsCount == 19)
                    iFilterSetIndex = 2;
                else if (iChannelsCount == 21)
                    iFilterSetIndex = 3;
            }
            else if (iAlignIndex == 1)
            {
                // Align 1 comes only from 202 versions, and only 38 and 40 get set 9; version 35,
                // for example, gets 10.
                iFilterSetIndex = iVersion == 38 || iVersion == 40 ? 9 : 10;
            }
            return iFilterSetIndex;
        }
    } // class Transformer
} // namespace Ralvidor.Converters.WinEEG
