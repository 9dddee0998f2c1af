/*
 * Holds the fixed catalog of channel identifiers: a description row for each single UID or
 * numbered UID family, a front-to-back electrode position grid, and lookups for type, subtype,
 * name, order, coordinates and reference handling. Static field initializers build the angle
 * arrays, ArrangeGrid and the uidlist table. The static constructor then fills UIDIndex so each
 * UID value maps straight to a row. Every member of a numbered family shares its template row, and
 * unlisted values fall to row 0 (NOP). After indexing, UpdateUIDParameters walks ArrangeGrid to
 * set head and standard order and to shift Phi for EEG_f rows. Every lookup goes through GetIndex
 * into that one shared, mutable table.
 */
using System;
using System.Linq;

namespace Ralvidor.Essentials
{
    /*************************************************************************/
    /// <summary>
    /// Extending class of Ralvidor.UIDDefaults
    /// </summary>
    public static class UIDDefaultsEx
    {
        #region Consts
        /// <summary>
        /// First UID from AD type sequences
        /// </summary>
        public const UID AD_FIRST = UID.AD0;

        /// <summary>
        /// Last UID from AD type sequences
        /// </summary>
        public const UID AD_LAST = UID.AD36;

        //--------------------------
        //  pure EEG UID sequences
        //--------------------------
        /// <summary>
        /// First UID from pure EEG sequences
        /// </summary>
        public const UID PURE_EEG_FIRST = UID.FP1;

        /// <summary>
        /// Last 10-20 UID from pure EEG sequences
        /// </summary>
        public const UID PURE_EEG_10_20_LAST = UID.OZ;

        /// <summary>
        /// Last 10-10 UID from pure EEG sequences
        /// </summary>
        public const UID PURE_EEG_10_10_LAST = UID.IZ;

        /// <summary>
        /// Last UID from pure EEG sequences
        /// </summary>
        public const UID PURE_EEG_TOTAL_LAST = UID.POO4;

        /// <summary>
        /// First BIO UID
        /// </summary>
        public const UID BIO_FIRST = UID.BIO0;

        /// <summary>
        /// Last BIO UID
        /// </summary>
        public const UID BIO_LAST = UID.BIO69;

        /// <summary>
        /// First BIO+N UID
        /// </summary>
        public const UID BION_FIRST = UID.BIO0N;

        /// <summary>
        /// Last BIO+N UID
        /// </summary>
        public const UID BION_LAST = UID.BIO47N;

        /// <summary>
        /// First other (x-system) UID 
        /// </summary>
        public const UID EXTRA_FIRST = UID.X0;

        /// <summary>
        /// Last other (x-system) UID 
        /// </summary>
        public const UID EXTRA_LAST = UID.X8;

        /// <summary>
        /// First complex UID 
        /// </summary>
        public const UID COMPLEX_FIRST = UID.COMPLEX0;

        /// <summary>
        /// Last complex UID 
        /// </summary>
        public const UID COMPLEX_LAST = UID.COMPLEX128;

        /// <summary>
        /// First logic N UID
        /// </summary>
        public const UID N_FIRST = UID.N;

        /// <summary>
        /// Last logic N UID
        /// </summary>
        public const UID N_LAST = UID.N5;

        /// <summary>
        /// First spare UID
        /// </summary>
        public const UID VOID_FIRST = UID.VOID0;

        /// <summary>
        /// Last spare UID
        /// </summary>
        public const UID VOID_LAST = UID.VOID15;

        /// <summary>
        /// UID of a missing reference, and of an invalid channel
        /// </summary>
        public const UID UID_For_RUIDEmpty = UID.NOREF;
        /// <summary>
        /// Used as the exclusive upper bound of the default name search, so GetUIDByName without an
        /// explicit range never scans INVALID or values above it, apart from the AA and ECG
        /// shortcuts.
        /// </summary>
        public const UID UID_INVALID = UID.INVALID;

        /// <summary>
        /// Maximal UID value
        /// </summary>
        public const short UIDValueMax = 1024;
        #endregion

        #region members
        /// <summary>
        /// Index to optimize search of UIDDescription object in uidlist table
        /// </summary>
        private static short[] UIDIndex;
        #endregion

        #region The list of existing EEG sub-types for view ordering
        /// <summary>
        /// The list of existing EEG sub-types
        /// </summary>
        public const USTID DefaultEEGSubTypeLayout = USTID.EEGSub_BaseGroup | USTID.EEG_f | USTID.EEG_Hi | USTID.EEG_Out | USTID.EEG_PgC | USTID.EEG_Pg | USTID.EEG_ExtC | USTID.EEG_Ext;
        #endregion

        #region The set of Theta and Phi values for 10-20 coordinate grid
        /// <summary>
        /// The set of Theta values for 10-20 coordinate grid
        /// </summary>
        private static readonly float[] ThetaGrid = new float[]
        {
            0.0f, 18.0f, 36.0f, 54.0f, 72.0f, 90.0f, 108.0f, 126.0f, 144.0f, 162.0f, 180.0f,
        };

        /// <summary>
        /// The set of Phi values for 10-20 coordinate grid
        /// </summary>
        private static readonly float[] PhiGrid = new float[]
        {
            0.0f, 11.25f, 22.5f, 45.0f, 67.5f, 90.0f, 112.5f, 135.0f, 157.5f, 169.75f, 180.0f,
        };

        /// <summary>
        /// The set of Theta values for 10-10 electrode placement 
        /// </summary>
        private static readonly float[] TD = new float[]
        {
            0.0f, 18.0f, 36.0f, 45.0f, 54.0f, 63.0f, 72.0f, 81.0f, 90.0f, 99.0f, 108.0f,
            117.0f, 126.0f, 135.0f, 144.0f, 153.0f, 162.0f, 180.0f,
        };

        /// <summary>
        /// The set of Phi values for 10-10 electrode placement 
        /// </summary>
        private static readonly float[] PD = new float[]
        {
            0.0f, 11.25f, 22.5f, 45.0f, 67.5f, 90.0f, 112.5f, 135.0f, 157.5f, 169.75f, 180.0f
        };

        /// <summary>
        /// Read only matrix of UIDs which define grid order and positions for electrodes
        /// </summary>
        public static readonly UID?[][] ArrangeGrid = new UID?[][]
        {
            //------------PD0----------------PD1---------------------PD2----------------------PD3------------------------PD4------------------PD5-------------------PD6-----------------------PD7----------------------PD8------------------------PD9----------------------PD10
            new UID?[] { null,               null,                    null,                    UID.PG1,                   null,                    UID.NZ,                   null,                    UID.PG2,                 null,                    null,                      null },                //TD0
            new UID?[] { null,               null,                    UID.AFP3,                UID.FP1,                   UID.AFP1,                UID.FPZ,                  UID.AFP2,                UID.FP2,                 UID.AFP4,                null,                      null },                //TD1
            new UID?[] { UID.AF9,            UID.AF7,                 UID.AF5,                 UID.AF3,                   UID.AF1,                 UID.AFZ,                  UID.AF2,                 UID.AF4,                 UID.AF6,                 UID.AF8,                   UID.AF10 },            //TD2
            new UID?[] { null,               UID.AFF7,                UID.AFF5,                UID.AFF3,                  UID.AFF1,                null,                     UID.AFF2,                UID.AFF4,                UID.AFF6,                UID.AFF8,                  null },                //TD3
            new UID?[] { UID.F9,             UID.F7,                  UID.F5,                  UID.F3,                    UID.F1,                  UID.FZ,                   UID.F2,                  UID.F4,                  UID.F6,                  UID.F8,                    UID.F10 },             //TD4
            new UID?[] { null,               UID.FFT7,                UID.FFC5,                UID.FFC3,                  UID.FFC1,                null,                     UID.FFC2,                UID.FFC4,                UID.FFC6,                UID.FFT8,                  null },                //TD5
            new UID?[] { UID.FT9,            UID.FT7,                 UID.FC5,                 UID.FC3,                   UID.FC1,                 UID.FCZ,                  UID.FC2,                 UID.FC4,                 UID.FC6,                 UID.FT8,                   UID.FT10 },            //TD6
            new UID?[] { null,               UID.FTT7,                UID.FCC5,                UID.FCC3,                  UID.FCC1,                null,                     UID.FCC2,                UID.FCC4,                UID.FCC6,                UID.FTT8,                  null },                //TD7
            new UID?[] { UID.T9,             UID.T3,                  UID.C5,                  UID.C3,                    UID.C1,                  UID.CZ,                   UID.C2,                  UID.C4,                  UID.C6,                  UID.T4,                    UID.T10 },             //TD8
            new UID?[] { null,               UID.TTP7,                UID.CCP5,                UID.CCP3,                  UID.CCP1,                null,                     UID.CCP2,                UID.CCP4,                UID.CCP6,                UID.TTP8,                  null },                //TD9
            new UID?[] { UID.TP9,            UID.TP7,                 UID.CP5,                 UID.CP3,                   UID.CP1,                 UID.CPZ,                  UID.CP2,                 UID.CP4,                 UID.CP6,                 UID.TP8,                   UID.TP10 },            //TD10
            new UID?[] { null,               UID.TPP7,                UID.CPP5,                UID.CPP3,                  UID.CPP1,                null,                     UID.CPP2,                UID.CPP4,                UID.CPP6,                UID.TPP8,                  null },                //TD11
            new UID?[] { UID.P9,             UID.T5,                  UID.P5,                  UID.P3,                    UID.P1,                  UID.PZ,                   UID.P2,                  UID.P4,                  UID.P6,                  UID.T6,                    UID.P10 },             //TD12
            new UID?[] { null,               UID.PPO7,                UID.PPO5,                UID.PPO3,                  UID.PPO1,                null,                     UID.PPO2,                UID.PPO4,                UID.PPO6,                UID.PPO8,                  null },                //TD13
            new UID?[] { UID.PO9,            UID.PO7,                 UID.PO5,                 UID.PO3,                   UID.PO1,                 UID.POZ,                  UID.PO2,                 UID.PO4,                 UID.PO6,                 UID.PO8,                   UID.PO10 },            //TD14
            new UID?[] { null,               null,                    UID.POO3,                UID.O1,                    UID.POO1,                UID.OZ,                   UID.POO2,                UID.O2,                  UID.POO4,                null,                      null },                //TD15
            new UID?[] { UID.I9,             null,                    null,                    null,                      null,                    UID.IZ,                   null,                    null,                    null,                    null,                      UID.I10 },             //TD16
        };
        #endregion

        #region List of UIDDescriptions for existing UIDs
        /// <summary>
        /// The list of UIDDescriptions with all defaults
        /// </summary>
        private static UIDDescriptionEx[] uidlist = 
        { //--------------------------------------UID ----------UTID---------------USTID----------"name"---Theta--Phi----- StandOrder--Head---Align GenericAlign.None-MeasureUnits.V---
            new UIDDescriptionEx(UID.NOP,         UTID.NOP,     USTID.None,       "?",          -1,      -1,      800,        999,      GenericAlign.None,     MeasureUnits.None),
			/// uids exist physically
			/// EEG sub set
            new UIDDescriptionEx(UID.NOREF,       UTID.SRV,     USTID.None,       "-",          -1,      -1,      800,        999,      GenericAlign.None,     MeasureUnits.None),

			new UIDDescriptionEx(UID.RF,          UTID.REF,     USTID.None,       "REF|RF|Ref", 5.0f,    82.5f,   800,        999,      GenericAlign.None,     MeasureUnits.None),
			new UIDDescriptionEx(UID.AV,          UTID.REF,     USTID.Average,    "Av",        15.0f,   10.0f,   800,        999,      GenericAlign.None,     MeasureUnits.None),
			new UIDDescriptionEx(UID.AVL,         UTID.REF,     USTID.Average,    "AvL",       5.0f,    15.0f,   800,        999,      GenericAlign.None,     MeasureUnits.None),
			new UIDDescriptionEx(UID.AVR,         UTID.REF,     USTID.Average,    "AvR",       95.0f,   15.0f,   800,        999,      GenericAlign.None,     MeasureUnits.None),
			new UIDDescriptionEx(UID.AVW,         UTID.REF,     USTID.Average,    "AvW",       85.0f,   10.0f,   800,        999,      GenericAlign.None,     MeasureUnits.None),

            new UIDDescriptionEx(UID.A1,          UTID.REF,     USTID.Ears,       "A1|M1",     3.0f,    47.0f,   800,        999,      GenericAlign.None,     MeasureUnits.None),
            new UIDDescriptionEx(UID.A2,          UTID.REF,     USTID.Ears,       "A2|M2",     97.0f,   47.0f,   800,        999,      GenericAlign.None,     MeasureUnits.None),
            new UIDDescriptionEx(UID.AARF,        UTID.REF,     USTID.Ears,       "AA",        15.0f,   95.0f,   800,        999,      GenericAlign.None,     MeasureUnits.None),

            new UIDDescriptionEx(UID.N_REF,       UTID.REF,     USTID.None,       "GND",       -1,      -1,      100,        500,      GenericAlign.None,     MeasureUnits.None),

			/// UIDs from BIO sub set
            new UIDDescriptionEx(UID.CHR,         UTID.PULSE,   USTID.PulseBase,  "Pulse",    90.0f, 90.0f,      4,       601,      GenericAlign.None,     MeasureUnits.CHR),
            new UIDDescriptionEx(UID.SAT,         UTID.PULSE,   USTID.PulseBase,  "SpO2",     90.0f, 100.0f,     4,       601,      GenericAlign.None,     MeasureUnits.Saturation),

			//-------------EEG--BASE--
			/// uids exist physically
			/// 10-20
			/// sagital
			/// top
			new UIDDescriptionEx(UID.FP1,         UTID.EEG,     USTID.EEGBase,    "Fp1",   PD[0],  TD[1],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FP2,         UTID.EEG,     USTID.EEGBase,    "Fp2",   PD[10], TD[1],      GenericAlign.Right),
			/// wide
			new UIDDescriptionEx(UID.F7,          UTID.EEG,     USTID.EEGBase,    "F7|T1", PD[0],  TD[4],      GenericAlign.Left),
			new UIDDescriptionEx(UID.F3,          UTID.EEG,     USTID.EEGBase,    "F3",    PD[3],  TD[4],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FZ,          UTID.EEG,     USTID.EEGBaseC,   "Fz",    PD[5],  TD[4],      GenericAlign.Left),
			new UIDDescriptionEx(UID.F4,          UTID.EEG,     USTID.EEGBase,    "F4",    PD[7],  TD[4],      GenericAlign.Right),
			new UIDDescriptionEx(UID.F8,          UTID.EEG,     USTID.EEGBase,    "F8|T2", PD[10], TD[4],      GenericAlign.Right),
			//
			new UIDDescriptionEx(UID.T3,          UTID.EEG,     USTID.EEGBase,    "T3|T7|C7",PD[0],  TD[8],    GenericAlign.Left),
			new UIDDescriptionEx(UID.C3,          UTID.EEG,     USTID.EEGBase,    "C3",    PD[3],  TD[8],      GenericAlign.Left),
			new UIDDescriptionEx(UID.CZ,          UTID.EEG,     USTID.EEGBaseC,   "Cz",    PD[5],  TD[8],      GenericAlign.Left),
			new UIDDescriptionEx(UID.C4,          UTID.EEG,     USTID.EEGBase,    "C4",    PD[7],  TD[8],      GenericAlign.Right),
			new UIDDescriptionEx(UID.T4,          UTID.EEG,     USTID.EEGBase,    "T4|T8|C8",PD[10], TD[8],    GenericAlign.Right),
			//
			new UIDDescriptionEx(UID.T5,          UTID.EEG,     USTID.EEGBase,    "T5|P7", PD[0],  TD[12],     GenericAlign.Left),
			new UIDDescriptionEx(UID.P3,          UTID.EEG,     USTID.EEGBase,    "P3",    PD[3],  TD[12],     GenericAlign.Left),
			new UIDDescriptionEx(UID.PZ,          UTID.EEG,     USTID.EEGBaseC,   "Pz",    PD[5],  TD[12],     GenericAlign.Left),
			new UIDDescriptionEx(UID.P4,          UTID.EEG,     USTID.EEGBase,    "P4",    PD[7],  TD[12],     GenericAlign.Right),
			new UIDDescriptionEx(UID.T6,          UTID.EEG,     USTID.EEGBase,    "T6|P8", PD[10], TD[12],     GenericAlign.Right),
			/// low
			new UIDDescriptionEx(UID.O1,          UTID.EEG,     USTID.EEGBase,    "O1",    PD[0],  TD[16],     GenericAlign.Left),
            new UIDDescriptionEx(UID.O2,          UTID.EEG,     USTID.EEGBase,    "O2",    PD[10], TD[16],     GenericAlign.Right),
			/// antero
			new UIDDescriptionEx(UID.FPZ,         UTID.EEG,     USTID.EEGBaseZ_C, "Fpz",   PD[0],  TD[0],      GenericAlign.Left),
			/// postero
			new UIDDescriptionEx(UID.OZ,          UTID.EEG,     USTID.EEGBaseZ_C, "Oz",    PD[0],  TD[17],     GenericAlign.Left),

            //--------------EEG--Pg--
			//Superior PG, sagital parieto central
			new UIDDescriptionEx(UID.PG1,         UTID.EEG,     USTID.EEG_Pg,     "Pg1",   PD[1],  TD[1],      GenericAlign.Left),
            new UIDDescriptionEx(UID.PG2,         UTID.EEG,     USTID.EEG_Pg,     "Pg2",   PD[9],  TD[1],      GenericAlign.Right),
            new UIDDescriptionEx(UID.NZ,          UTID.EEG,     USTID.EEG_PgC,    "Nz",    PD[5],  TD[0],      GenericAlign.None),

            //--------------EEG--Ext--
			new UIDDescriptionEx(UID.FT7,         UTID.EEG,     USTID.EEG_Ext,    "Ft7|Fc7",PD[0],  TD[6],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FC3,         UTID.EEG,     USTID.EEG_Ext,    "Fc3",   PD[3],  TD[6],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FCZ,         UTID.EEG,     USTID.EEG_ExtC,    "Fcz",  PD[5],  TD[6],      GenericAlign.Right),
			new UIDDescriptionEx(UID.FC4,         UTID.EEG,     USTID.EEG_Ext,    "Fc4",   PD[7],  TD[6],      GenericAlign.Right),
			new UIDDescriptionEx(UID.FT8,         UTID.EEG,     USTID.EEG_Ext,    "Ft8|Fc8",PD[10],  TD[6],      GenericAlign.Right),
			//
			new UIDDescriptionEx(UID.TP7,         UTID.EEG,     USTID.EEG_Ext,    "Tp7|Fc7",PD[0], TD[10],      GenericAlign.Left),
			new UIDDescriptionEx(UID.CP3,         UTID.EEG,     USTID.EEG_Ext,    "Cp3",   PD[3], TD[10],      GenericAlign.Left),
			new UIDDescriptionEx(UID.CPZ,         UTID.EEG,     USTID.EEG_ExtC,   "Cpz",   PD[5], TD[10],      GenericAlign.Right),
			new UIDDescriptionEx(UID.CP4,         UTID.EEG,     USTID.EEG_Ext,    "Cp4",   PD[7], TD[10],      GenericAlign.Right),
			new UIDDescriptionEx(UID.TP8,         UTID.EEG,     USTID.EEG_Ext,    "Tp8|Fc8",PD[10], TD[10],      GenericAlign.Right),

			//--------------EEG--FRONT-(AF)--
			/// top
			new UIDDescriptionEx(UID.AFP1,        UTID.EEG,     USTID.EEG_f,      "Afp1",  PD[3],  TD[1],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AFP2,        UTID.EEG,     USTID.EEG_f,      "Afp2",  PD[7],  TD[1],      GenericAlign.Right),
			new UIDDescriptionEx(UID.AFP3,        UTID.EEG,     USTID.EEG_f,      "Afp3",  PD[2],  TD[1],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AFP4,        UTID.EEG,     USTID.EEG_f,      "Afp4",  PD[8],  TD[1],      GenericAlign.Right),

			/// sagital
			new UIDDescriptionEx(UID.AF9,         UTID.EEG,     USTID.EEG_Out,    "Af9",   PD[0],  TD[2],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AF7,         UTID.EEG,     USTID.EEG_Hi,     "Af7",   PD[0],  TD[2],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AF5,         UTID.EEG,     USTID.EEG_Hi,     "Af5",   PD[2],  TD[2],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AF3,         UTID.EEG,     USTID.EEG_Hi,     "Af3",   PD[3],  TD[2],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AF1,         UTID.EEG,     USTID.EEG_Hi,     "Af1",   PD[4],  TD[2],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AFZ,         UTID.EEG,     USTID.EEG_HiC,    "Afz",   PD[5],  TD[2],      GenericAlign.Right),
			new UIDDescriptionEx(UID.AF2,         UTID.EEG,     USTID.EEG_Hi,     "Af2",   PD[6],  TD[2],      GenericAlign.Right),
			new UIDDescriptionEx(UID.AF4,         UTID.EEG,     USTID.EEG_Hi,     "Af4",   PD[7],  TD[2],      GenericAlign.Right),
			new UIDDescriptionEx(UID.AF6,         UTID.EEG,     USTID.EEG_Hi,     "Af6",   PD[8],  TD[2],      GenericAlign.Right),
			new UIDDescriptionEx(UID.AF8,         UTID.EEG,     USTID.EEG_Hi,     "Af8",   PD[10], TD[2],      GenericAlign.Right),
			new UIDDescriptionEx(UID.AF10,        UTID.EEG,     USTID.EEG_Out,    "Af10",  PD[10], TD[2],      GenericAlign.Right),

			/// wider
			new UIDDescriptionEx(UID.AFF7,        UTID.EEG,     USTID.EEG_f,      "AFF7",  PD[0],  TD[3],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AFF5,        UTID.EEG,     USTID.EEG_f,      "AFF5",  PD[2],  TD[3],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AFF3,        UTID.EEG,     USTID.EEG_f,      "AFF3",  PD[3],  TD[3],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AFF1,        UTID.EEG,     USTID.EEG_f,      "AFF1",  PD[4],  TD[3],      GenericAlign.Left),
			new UIDDescriptionEx(UID.AFF2,        UTID.EEG,     USTID.EEG_f,      "AFF2",  PD[6],  TD[3],      GenericAlign.Right),
			new UIDDescriptionEx(UID.AFF4,        UTID.EEG,     USTID.EEG_f,      "AFF4",  PD[7],  TD[3],      GenericAlign.Right),
			new UIDDescriptionEx(UID.AFF6,        UTID.EEG,     USTID.EEG_f,      "AFF6",  PD[8],  TD[3],      GenericAlign.Right),
			new UIDDescriptionEx(UID.AFF8,        UTID.EEG,     USTID.EEG_f,      "AFF8",  PD[10], TD[3],      GenericAlign.Right),

			/// wide
			new UIDDescriptionEx(UID.F9,          UTID.EEG,     USTID.EEG_Out,    "F9",    PD[0],  TD[4],      GenericAlign.Left),
			new UIDDescriptionEx(UID.F5,          UTID.EEG,     USTID.EEG_Hi,     "F5",    PD[2],  TD[4],      GenericAlign.Left),
			new UIDDescriptionEx(UID.F1,          UTID.EEG,     USTID.EEG_Hi,     "F1",    PD[4],  TD[4],      GenericAlign.Left),
			new UIDDescriptionEx(UID.F2,          UTID.EEG,     USTID.EEG_Hi,     "F2",    PD[6],  TD[4],      GenericAlign.Right),
			new UIDDescriptionEx(UID.F6,          UTID.EEG,     USTID.EEG_Hi,     "F6",    PD[8],  TD[4],      GenericAlign.Right),
			new UIDDescriptionEx(UID.F10,         UTID.EEG,     USTID.EEG_Out,    "F10",   PD[10], TD[4],      GenericAlign.Right),

			new UIDDescriptionEx(UID.FFT7,        UTID.EEG,     USTID.EEG_f,      "FFT7",  PD[0],  TD[5],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FFC5,        UTID.EEG,     USTID.EEG_f,      "FFC5",  PD[2],  TD[5],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FFC3,        UTID.EEG,     USTID.EEG_f,      "FFC3",  PD[3],  TD[5],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FFC1,        UTID.EEG,     USTID.EEG_f,      "FFC1",  PD[4],  TD[5],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FFC2,        UTID.EEG,     USTID.EEG_f,      "FFC2",  PD[6],  TD[5],      GenericAlign.Right),
			new UIDDescriptionEx(UID.FFC4,        UTID.EEG,     USTID.EEG_f,      "FFC4",  PD[7],  TD[5],      GenericAlign.Right),
			new UIDDescriptionEx(UID.FFC6,        UTID.EEG,     USTID.EEG_f,      "FFC6",  PD[8],  TD[5],      GenericAlign.Right),
			new UIDDescriptionEx(UID.FFT8,        UTID.EEG,     USTID.EEG_f,      "FFT8",  PD[10], TD[5],      GenericAlign.Right),

			new UIDDescriptionEx(UID.FT9,         UTID.EEG,     USTID.EEG_Out,    "FT9",   PD[0],  TD[6],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FC5,         UTID.EEG,     USTID.EEG_Hi,     "Fc5",   PD[2],  TD[6],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FC1,         UTID.EEG,     USTID.EEG_Hi,     "Fc1",   PD[4],  TD[6],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FC2,         UTID.EEG,     USTID.EEG_Hi,     "Fc2",   PD[6],  TD[6],      GenericAlign.Right),
			new UIDDescriptionEx(UID.FC6,         UTID.EEG,     USTID.EEG_Hi,     "Fc6",   PD[8],  TD[6],      GenericAlign.Right),
			new UIDDescriptionEx(UID.FT10,        UTID.EEG,     USTID.EEG_Out,    "FT10",  PD[10], TD[6],      GenericAlign.Right),

			new UIDDescriptionEx(UID.FTT7,        UTID.EEG,     USTID.EEG_f,      "FTT7",  PD[0],  TD[7],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FCC5,        UTID.EEG,     USTID.EEG_f,      "FcC5",  PD[2],  TD[7],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FCC3,        UTID.EEG,     USTID.EEG_f,      "FcC3",  PD[3],  TD[7],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FCC1,        UTID.EEG,     USTID.EEG_f,      "FcC1",  PD[4],  TD[7],      GenericAlign.Left),
			new UIDDescriptionEx(UID.FCC2,        UTID.EEG,     USTID.EEG_f,      "FcC2",  PD[6],  TD[7],      GenericAlign.Right),
			new UIDDescriptionEx(UID.FCC4,        UTID.EEG,     USTID.EEG_f,      "FcC4",  PD[7],  TD[7],      GenericAlign.Right),
			new UIDDescriptionEx(UID.FCC6,        UTID.EEG,     USTID.EEG_f,      "FcC6",  PD[8],  TD[7],      GenericAlign.Right),
			new UIDDescriptionEx(UID.FTT8,        UTID.EEG,     USTID.EEG_f,      "FTT8",  PD[10], TD[7],      GenericAlign.Right),

			new UIDDescriptionEx(UID.T9,          UTID.EEG,     USTID.EEG_Out,    "T9",    PD[0],  TD[8],      GenericAlign.Left),
			new UIDDescriptionEx(UID.C5,          UTID.EEG,     USTID.EEG_Hi,     "C5",    PD[2],  TD[8],      GenericAlign.Left),
			new UIDDescriptionEx(UID.C1,          UTID.EEG,     USTID.EEG_Hi,     "C1",    PD[4],  TD[8],      GenericAlign.Left),
			new UIDDescriptionEx(UID.C2,          UTID.EEG,     USTID.EEG_Hi,     "C2",    PD[6],  TD[8],      GenericAlign.Right),
			new UIDDescriptionEx(UID.C6,          UTID.EEG,     USTID.EEG_Hi,     "C6",    PD[8],  TD[8],      GenericAlign.Right),
			new UIDDescriptionEx(UID.T10,         UTID.EEG,     USTID.EEG_Out,    "T10",   PD[10], TD[8],      GenericAlign.Right),

			new UIDDescriptionEx(UID.TTP7,        UTID.EEG,     USTID.EEG_f,      "TTP7",  PD[0],  TD[9],      GenericAlign.Left),
			new UIDDescriptionEx(UID.CCP5,        UTID.EEG,     USTID.EEG_f,      "CcP5",  PD[2],  TD[9],      GenericAlign.Left),
			new UIDDescriptionEx(UID.CCP3,        UTID.EEG,     USTID.EEG_f,      "CcP3",  PD[3],  TD[9],      GenericAlign.Left),
			new UIDDescriptionEx(UID.CCP1,        UTID.EEG,     USTID.EEG_f,      "CcP1",  PD[4],  TD[9],      GenericAlign.Left),
			new UIDDescriptionEx(UID.CCP2,        UTID.EEG,     USTID.EEG_f,      "CcP2",  PD[6],  TD[9],      GenericAlign.Right),
			new UIDDescriptionEx(UID.CCP4,        UTID.EEG,     USTID.EEG_f,      "CcP4",  PD[7],  TD[9],      GenericAlign.Right),
			new UIDDescriptionEx(UID.CCP6,        UTID.EEG,     USTID.EEG_f,      "CcP6",  PD[8],  TD[9],      GenericAlign.Right),
			new UIDDescriptionEx(UID.TTP8,        UTID.EEG,     USTID.EEG_f,      "TTP8",  PD[10], TD[9],      GenericAlign.Right),

			new UIDDescriptionEx(UID.TP9,         UTID.EEG,     USTID.EEG_Out,    "Tp9",   PD[0],  TD[10],     GenericAlign.Left),
			new UIDDescriptionEx(UID.CP5,         UTID.EEG,     USTID.EEG_Hi,     "Cp5",   PD[2],  TD[10],     GenericAlign.Left),
			new UIDDescriptionEx(UID.CP1,         UTID.EEG,     USTID.EEG_Hi,     "Cp1",   PD[4],  TD[10],     GenericAlign.Left),
			new UIDDescriptionEx(UID.CP2,         UTID.EEG,     USTID.EEG_Hi,     "Cp2",   PD[6],  TD[10],     GenericAlign.Right),
			new UIDDescriptionEx(UID.CP6,         UTID.EEG,     USTID.EEG_Hi,     "Cp6",   PD[8],  TD[10],     GenericAlign.Right),
			new UIDDescriptionEx(UID.TP10,        UTID.EEG,     USTID.EEG_Out,    "Tp10",  PD[10], TD[10],     GenericAlign.Right),

			new UIDDescriptionEx(UID.TPP7,        UTID.EEG,     USTID.EEG_f,      "TpP7",  PD[0],  TD[11],     GenericAlign.Left),
			new UIDDescriptionEx(UID.CPP5,        UTID.EEG,     USTID.EEG_f,      "CpP5",  PD[2],  TD[11],     GenericAlign.Left),
			new UIDDescriptionEx(UID.CPP3,        UTID.EEG,     USTID.EEG_f,      "CpP3",  PD[3],  TD[11],     GenericAlign.Left),
			new UIDDescriptionEx(UID.CPP1,        UTID.EEG,     USTID.EEG_f,      "CpP1",  PD[4],  TD[11],     GenericAlign.Left),
			new UIDDescriptionEx(UID.CPP2,        UTID.EEG,     USTID.EEG_f,      "CpP2",  PD[6],  TD[11],     GenericAlign.Right),
			new UIDDescriptionEx(UID.CPP4,        UTID.EEG,     USTID.EEG_f,      "CpP4",  PD[7],  TD[11],     GenericAlign.Right),
			new UIDDescriptionEx(UID.CPP6,        UTID.EEG,     USTID.EEG_f,      "CpP6",  PD[8],  TD[11],     GenericAlign.Right),
			new UIDDescriptionEx(UID.TPP8,        UTID.EEG,     USTID.EEG_f,      "TpP8",  PD[10], TD[11],     GenericAlign.Right),

			new UIDDescriptionEx(UID.P9,          UTID.EEG,     USTID.EEG_Out,    "P9",    PD[0],  TD[12],     GenericAlign.Left),
			new UIDDescriptionEx(UID.P5,          UTID.EEG,     USTID.EEG_Hi,     "P5",    PD[2],  TD[12],     GenericAlign.Left),
			new UIDDescriptionEx(UID.P1,          UTID.EEG,     USTID.EEG_Hi,     "P1",    PD[4],  TD[12],     GenericAlign.Left),
			new UIDDescriptionEx(UID.P2,          UTID.EEG,     USTID.EEG_Hi,     "P2",    PD[6],  TD[12],     GenericAlign.Right),
			new UIDDescriptionEx(UID.P6,          UTID.EEG,     USTID.EEG_Hi,     "P6",    PD[8],  TD[12],     GenericAlign.Right),
			new UIDDescriptionEx(UID.P10,         UTID.EEG,     USTID.EEG_Out,    "P10",   PD[10], TD[12],     GenericAlign.Right),

			new UIDDescriptionEx(UID.PPO9,        UTID.EEG,     USTID.EEG_Out,    "PpO9",  PD[0],  TD[13],     GenericAlign.Left),
			new UIDDescriptionEx(UID.PPO7,        UTID.EEG,     USTID.EEG_f,      "PpO7",  PD[0],  TD[13],     GenericAlign.Left),
			new UIDDescriptionEx(UID.PPO5,        UTID.EEG,     USTID.EEG_f,      "PpO5",  PD[2],  TD[13],     GenericAlign.Left),
			new UIDDescriptionEx(UID.PPO3,        UTID.EEG,     USTID.EEG_f,      "PpO3",  PD[3],  TD[13],     GenericAlign.Left),
			new UIDDescriptionEx(UID.PPO1,        UTID.EEG,     USTID.EEG_f,      "PpO1",  PD[4],  TD[13],     GenericAlign.Left),
			new UIDDescriptionEx(UID.PPO2,        UTID.EEG,     USTID.EEG_f,      "PpO2",  PD[6],  TD[13],     GenericAlign.Right),
			new UIDDescriptionEx(UID.PPO4,        UTID.EEG,     USTID.EEG_f,      "PpO4",  PD[7],  TD[13],     GenericAlign.Right),
			new UIDDescriptionEx(UID.PPO6,        UTID.EEG,     USTID.EEG_f,      "PpO6",  PD[8],  TD[13],     GenericAlign.Right),
			new UIDDescriptionEx(UID.PPO8,        UTID.EEG,     USTID.EEG_f,      "PpO8",  PD[10], TD[13],     GenericAlign.Right),
			new UIDDescriptionEx(UID.PPO10,       UTID.EEG,     USTID.EEG_Out,    "PpO10", PD[10], TD[13],     GenericAlign.Right),

			new UIDDescriptionEx(UID.PO9,         UTID.EEG,     USTID.EEG_Out,    "Po9",   PD[0],  TD[14],     GenericAlign.Left),
			new UIDDescriptionEx(UID.PO7,         UTID.EEG,     USTID.EEG_Hi,     "Po7",   PD[0],  TD[14],     GenericAlign.Left),
			new UIDDescriptionEx(UID.PO5,         UTID.EEG,     USTID.EEG_Hi,     "Po5",   PD[2],  TD[14],     GenericAlign.Left),
			new UIDDescriptionEx(UID.PO3,         UTID.EEG,     USTID.EEG_Hi,     "Po3",   PD[3],  TD[14],     GenericAlign.Left),
			new UIDDescriptionEx(UID.PO1,         UTID.EEG,     USTID.EEG_Hi,     "Po1",   PD[4],  TD[14],     GenericAlign.Left),
			new UIDDescriptionEx(UID.POZ,         UTID.EEG,     USTID.EEG_HiC,    "Poz",   PD[5],  TD[14],     GenericAlign.Right),
			new UIDDescriptionEx(UID.PO2,         UTID.EEG,     USTID.EEG_Hi,     "Po2",   PD[6],  TD[14],     GenericAlign.Right),
			new UIDDescriptionEx(UID.PO4,         UTID.EEG,     USTID.EEG_Hi,     "Po4",   PD[7],  TD[14],     GenericAlign.Right),
			new UIDDescriptionEx(UID.PO6,         UTID.EEG,     USTID.EEG_Hi,     "Po6",   PD[8],  TD[14],     GenericAlign.Right),
			new UIDDescriptionEx(UID.PO8,         UTID.EEG,     USTID.EEG_Hi,     "Po8",   PD[10], TD[14],     GenericAlign.Right),
			new UIDDescriptionEx(UID.PO10,        UTID.EEG,     USTID.EEG_Out,    "Po10",  PD[10], TD[14],     GenericAlign.Right),

			new UIDDescriptionEx(UID.POO1,        UTID.EEG,     USTID.EEG_f,      "PoO1",  PD[3],  TD[16],     GenericAlign.Left),
			new UIDDescriptionEx(UID.POO2,        UTID.EEG,     USTID.EEG_f,      "PoO2",  PD[7],  TD[16],     GenericAlign.Right),
			new UIDDescriptionEx(UID.POO3,        UTID.EEG,     USTID.EEG_f,      "PoO3",  PD[2],  TD[16],     GenericAlign.Left),
			new UIDDescriptionEx(UID.POO4,        UTID.EEG,     USTID.EEG_f,      "PoO4",  PD[8],  TD[16],     GenericAlign.Right),

			new UIDDescriptionEx(UID.I9,          UTID.EEG,     USTID.EEG_Out,    "I9|I1", PD[0],  TD[16],     GenericAlign.Left),
			new UIDDescriptionEx(UID.I10,         UTID.EEG,     USTID.EEG_Out,    "I10|I2",PD[10], TD[16],     GenericAlign.Right),
			new UIDDescriptionEx(UID.IZ,          UTID.EEG,     USTID.EEG_Out,    "Iz",    PD[0],  TD[17],     GenericAlign.Left),

            // Not physical UIDs except NOP
            new UIDDescriptionEx(UID.EVENT,       UTID.SRV,     USTID.None,       "event",     -1,      -1,     999,        999,     GenericAlign.None, MeasureUnits.Trigger),
            new UIDDescriptionEx(UID.INFO,        UTID.SRV,     USTID.None,       "info",      -1,      -1,     999,        999,     GenericAlign.None, MeasureUnits.Trigger),

			/// Spartial electrodes system
            new UIDDescriptionEx(UID.AADIFF,      UTID.EEG,     USTID.EEGSup,     "[A2A1]|AA", -1,      -1,      3,          999,      GenericAlign.None,     MeasureUnits.V),
			new UIDDescriptionEx(UID.A1_ACT,      UTID.EEG,     USTID.EEGSup,     "A1|M1",     5.0f,    40.0f,   3,          501,      GenericAlign.None,     MeasureUnits.V),
			new UIDDescriptionEx(UID.A2_ACT,      UTID.EEG,     USTID.EEGSup,     "A2|M2",     95.0f,   40.0f,   3,          502,      GenericAlign.None,     MeasureUnits.V),

            //other X group (extra)
			new UIDDescriptionEx(UID.X0,          UTID.EXTRA,   USTID.None,       "SV{0}",     -1,      -1,      10,         0,        GenericAlign.None,     MeasureUnits.V, UID.X0, UID.X8),

            //    BIO sets
            new UIDDescriptionEx(UID.BIO0,        UTID.BIO,     USTID.BIOBase,    "Poly{0}|Poly{0}+|Bio{0}", -1,      -1,      2,          600,      GenericAlign.None,     MeasureUnits.V, UID.BIO0, UID.BIO69),
			new UIDDescriptionEx(UID.BIO0N,       UTID.BIO,     USTID.BIOSup,     "Poly{0}N|Poly{0}N+|Bio{0}N", -1,      -1,     11,         999,      GenericAlign.None,     MeasureUnits.V, UID.BIO0N, UID.BIO47N),
            new UIDDescriptionEx(UID.AD0,         UTID.AD,      USTID.DigitalBase,"AD{0}|Digital{0}",  -1,      -1,     700,        603,      GenericAlign.None,     MeasureUnits.None, UID.AD0, UID.AD36),
            new UIDDescriptionEx(UID.COMPLEX0,    UTID.EEG,     USTID.None,       "X{0}",          -1,      -1,     100,        500,      GenericAlign.None,     MeasureUnits.V, UID.COMPLEX0, UID.COMPLEX128),
   
            // The N_REF
            new UIDDescriptionEx(UID.N,           UTID.SRV,     USTID.GND,        "GND|GND{0}",    -1,      -1,     100,        500,      GenericAlign.None,     MeasureUnits.None, UID.N, UID.N5),

            new UIDDescriptionEx(UID.VOID0,       UTID.SRV,     USTID.None,       "?{0}",          -1,      -1,     100,        999,      GenericAlign.None,     MeasureUnits.None, UID.VOID0, UID.VOID15),

			new UIDDescriptionEx(UID.SEP,         UTID.SRV,     USTID.None,       "",          -1,      -1,     0,        0,      GenericAlign.None,     MeasureUnits.None)
	    };
        #endregion

        #region UID indexing

        /// <summary>
        /// UID index creation
        /// </summary>
        static UIDDefaultsEx()
        {
            // Static field initializers run in textual order before this body, so PD, TD,
            // ArrangeGrid and uidlist already exist here. uidlist reads PD and TD, so those arrays
            // must stay declared above it. The index has one slot per UID value 0..1023, so every
            // UID in uidlist and in the family ranges below must cast into that range. Otherwise
            // an IndexOutOfRangeException surfaces as a TypeInitializationException on first use
            // of the class.
            UIDIndex = new short[UIDValueMax];
            // Row numbers of each family's template row, found by the scan below and then copied
            // into every slot of that family.
            short ExtraIndex, ComplexIndex, BIO0Index, BIO0NIndex, ADIndex, LNIndex, Void0Index;
            // Every slot starts at row 0, the NOP description, so a UID value with no row of its
            // own and no family resolves to NOP's type, name and orders rather than failing.
            for (int i = 0; i < UIDIndex.Length; i++)
                UIDIndex[i] = 0;

            // If a family's template row were absent from uidlist, its index would stay 0 and the
            // whole family would map to the NOP row.
            ExtraIndex = ComplexIndex = BIO0Index = BIO0NIndex = ADIndex = LNIndex = Void0Index = 0;

            // Each row claims the slot of its own UID value; if two rows named the same UID, the
            // later row would win. The same pass notes where each family's template row sits.
            for (int i = 0; i < uidlist.Length; i++)
            {
                // The enum value doubles as the array position, e.g. a UID whose value is 40 is
                // looked up at UIDIndex[40].
                short UIDNumber = (short)uidlist[i].uid;
                UIDIndex[UIDNumber] = (short)i;
                // A row can match at most one template UID in this else-if chain, and the last row
                // found for each template is kept.
                if (uidlist[i].uid == UID.X0) ExtraIndex = (short)i;
                else if (uidlist[i].uid == UID.AD0) ADIndex = (short)i;
                else if (uidlist[i].uid == UID.COMPLEX0) ComplexIndex = (short)i;
                else if (uidlist[i].uid == UID.BIO0) BIO0Index = (short)i;
                else if (uidlist[i].uid == UID.BIO0N) BIO0NIndex = (short)i;
                else if (uidlist[i].uid == UID.N) LNIndex = (short)i;
                else if (uidlist[i].uid == UID.VOID0) Void0Index = (short)i;
            }

            // ux++ steps the enum's underlying value, so every value from X0 through X8 inclusive,
            // named or not, points at the X0 row. That row's name holds a {0} placeholder that
            // GetDefaultUIDName fills with the offset, so X3 reads as SV3.
            for (UID ux = UID.X0; ux <= UID.X8; ux++)
                UIDIndex[(int)ux] = ExtraIndex;

            // Same fill for AD0..AD36, which all share the AD0 row and its AD{0}|Digital{0} names.
            for (UID ux = UID.AD0; ux <= UID.AD36; ux++)
                UIDIndex[(int)ux] = ADIndex;

            // COMPLEX0..COMPLEX128 share the COMPLEX0 row, so they all report UTID.EEG and measure
            // unit V.
            for (UID ux = UID.COMPLEX0; ux <= UID.COMPLEX128; ux++)
                UIDIndex[(int)ux] = ComplexIndex;

            // BIO0..BIO69 share the BIO0 row, whose subtype BIOBase is what GetTwinUID tests to
            // find the BIO-N twin.
            for (UID ux = UID.BIO0; ux <= UID.BIO69; ux++)
                UIDIndex[(int)ux] = BIO0Index;

            // BIO0N..BIO47N share the BIO0N row with subtype BIOSup; both BIO families report
            // UTID.BIO.
            for (UID ux = UID.BIO0N; ux <= UID.BIO47N; ux++)
                UIDIndex[(int)ux] = BIO0NIndex;

            // N..N5 share the N row. Its names GND|GND{0} are formatted with the offset from N, so
            // N2 gives GND for alternate 0 and GND2 for alternate 1.
            for (UID ux = UID.N; ux <= UID.N5; ux++)
                UIDIndex[(int)ux] = LNIndex;

            // VOID0..VOID15 share the VOID0 row. All family loops must finish before
            // UpdateUIDParameters is called, because it resolves grid UIDs through GetIndex and
            // needs the complete index.
            for (UID ux = UID.VOID0; ux <= UID.VOID15; ux++)
                UIDIndex[(int)ux] = Void0Index;

            // Updating UID parameters deoending of order
            UpdateUIDParameters();
        }

        /// <summary>
        /// UID Paramaters correction:
        ///     HeadOrder 
        ///     StandardOrder
        ///     psicial position for frontal sector
        /// </summary>
        private static void UpdateUIDParameters()
        {
            // Running counter over all grid cells: the first non-null cell in row-major order gets
            // HeadOrder 0. Row 0 holds PG1, NZ and PG2, so they get 0, 1 and 2, and AFP3 at the
            // start of row 1 gets 3.
            int StdOrder = 0;
            // Rows run from TD0 to TD16 and columns from PD0 to PD10, following the grid's row and
            // column labels.
            for (int Row = 0; Row < ArrangeGrid.Length; Row++)
            {
                for (int Col = 0; Col < ArrangeGrid[Row].Length; Col++)
                {
                    UID? CurrentUID = ArrangeGrid[Row][Col];
                    // Empty cells consume no order number, so HeadOrder values of grid electrodes
                    // stay consecutive.
                    if (CurrentUID != null)
                    {
                        // Each grid UID must have its own row in uidlist; one that resolved to row
                        // 0 would rewrite the NOP description instead.
                        int GridIndex = GetIndex(CurrentUID.Value);
                        UIDDescriptionEx descr = uidlist[GridIndex];
                        // Every grid electrode gets StandardOrder 1, so under StandardOrder
                        // ordering they sort as one block ahead of rows with higher table values,
                        // such as BIO (2), AADIFF (3), pulse (4) or the references (800). Compare
                        // breaks ties inside the block by UID value.
                        descr.StandardOrder = 1;
                        // Post-increment: this cell takes the current count and the next non-null
                        // cell gets one more.
                        descr.HeadOrder = StdOrder++;
                        // Only rows whose subtype carries the EEG_f bit get their Phi moved toward
                        // the midline; other grid rows keep their stored Phi.
                        if ((descr.SubType & USTID.EEG_f) == USTID.EEG_f)
                        {
                            // Correct psicial coordinate of front pole electrodes located at left or right
                            bool CorrectionProcessed = false;
                            // Left-aligned: find which of PD[0..4] (0, 11.25, 22.5, 45, 67.5) the
                            // Phi equals and add 11.25, e.g. 45 becomes 56.25 and 0 becomes 11.25.
                            if (descr.DefaultAlign == GenericAlign.Left)
                            {
                                for (int i = 0; i < 5; i++)
                                    if (descr.fPhi == PD[i])
                                    {
                                        descr.fPhi = PD[i] + 11.25f;
                                        CorrectionProcessed = true;
                                        break;
                                    }
                            }
                            else if (descr.DefaultAlign == GenericAlign.Right)
                            {
                                // Right-aligned: search PD[10] down to PD[6] (180, 169.75, 157.5,
                                // 135, 112.5) and subtract 11.25, e.g. 135 becomes 123.75 and 180
                                // becomes 168.75.
                                for (int i = 10; i > 5; i--)
                                    if (descr.fPhi == PD[i])
                                    {
                                        descr.fPhi = PD[i] - 11.25f;
                                        CorrectionProcessed = true;
                                        break;
                                    }
                            }
                            // An EEG_f row with no alignment, or whose Phi matched none of those
                            // values, is set to 180.
                            if (!CorrectionProcessed)
                                descr.fPhi = 180.0f;
                        }

                        // The changed description is stored back into its row, so every later
                        // lookup (GetPhi, GetOrder, Compare) sees the new values. The constructor
                        // runs once, so each grid cell is processed once. A UID placed in two
                        // cells would be shifted twice and keep the later HeadOrder.
                        uidlist[GridIndex] = descr;
                    }
                }
            }
        }

        /// <summary>
        /// Returns EEG sub types determined as set of elements in CommutationElectrodeSystem
        /// </summary>
        public static USTID GetEegSubTypes(CommutationElectrodeSystem CommSystem)
        {
            // Result used when the masked system value matches none of the cases below: EEGSup
            // alone.
            USTID Result = USTID.EEGSup;
            // Only the SystemMask bits pick the case; other flags such as Outers are examined
            // separately afterward.
            switch (CommSystem & CommutationElectrodeSystem.SystemMask)
            {
                // 10-10 enables every extended subgroup but leaves out EEGSub_BaseGroup.
                case CommutationElectrodeSystem.Base_10_10:
                    Result = USTID.EEG_f|USTID.EEG_Hi|USTID.EEG_Out|USTID.EEG_PgC|USTID.EEG_Pg|USTID.EEG_ExtC|USTID.EEG_Ext;
                    break;
                // 10-5 adds EEGSub_BaseGroup, giving the same set as DefaultEEGSubTypeLayout.
                case CommutationElectrodeSystem.Base_10_5:
                    Result = USTID.EEGSub_BaseGroup | USTID.EEG_f | USTID.EEG_Hi | USTID.EEG_Out | USTID.EEG_PgC | USTID.EEG_Pg | USTID.EEG_ExtC | USTID.EEG_Ext;
                    break;
                // No system yields no subtypes, though the Outers check below can still add
                // EEG_Out.
                case CommutationElectrodeSystem.None:
                    Result = USTID.None;
                    break;
            }
            // Outers adds EEG_Out on top of any case. For example, None with Outers returns
            // EEG_Out alone, and the fallback with Outers returns EEGSup|EEG_Out.
            if ((CommSystem & CommutationElectrodeSystem.Outers) != 0)
                Result |= USTID.EEG_Out;
            return Result;
        }

        /// <summary>
        /// Returns Theta (for 10-20 grid) by index 0..10
        /// </summary>
        public static float GetDefaultThetaGrid(int Index)
        {
            // Valid indices are 0..10; e.g. 5 gives 90. Anything outside returns -1, which callers
            // can tell apart because no grid angle is negative.
            if (Index >= 0 && Index < ThetaGrid.Length) return ThetaGrid[Index];
            return -1;
        }

        /// <summary>
        /// Returns Phi (for 10-20 grid) by index 0..10
        /// </summary>
        public static float GetDefaultPhi(int Index)
        {
            // Same bounds and -1 sentinel as the Theta lookup; e.g. index 9 gives 169.75.
            if (Index >= 0 && Index < PhiGrid.Length) return PhiGrid[Index];
            return -1;
        }

        /// <summary>
        /// Reurns Row and Col of arrange grid by UID
        /// </summary>
        public static void GetArrangeIndices(UID uid, ref int Row, ref int Col)
        {
            // Row-major linear search over the 17 grid rows; the first cell equal to uid wins.
            for (int rw = 0; rw < ArrangeGrid.Length; rw++)
            {
                for (int cl = 0; cl < ArrangeGrid[rw].Length; cl++)
                {
                    // Comparing a UID with a null UID? cell is false, so empty positions never
                    // match.
                    if (uid == ArrangeGrid[rw][cl])
                    {
                        // Row and Col are written only on a match. If uid is not in the grid they
                        // keep whatever the caller passed in, so callers preset a sentinel, as
                        // GetOppositeUID does with -1.
                        Row = rw;
                        Col = cl;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns opposite UID. If not found - UID.NOP
        /// </summary>
        public static UID GetOppositeUID(UID uid)
        {
            // A UID for which the IsComplex() extension is true gets NOP without searching the
            // grid.
            if (uid.IsComplex())
                return UID.NOP;

            // The -1 sentinels detect a UID absent from the grid, since GetArrangeIndices leaves
            // them untouched in that case.
            int Row = -1, Col = -1;
            GetArrangeIndices(uid, ref Row, ref Col);
            if (Row != -1 && Col != -1)
            {
                // Mirror column across the midline: with 11 columns, Col 3 maps to 7, so F3 in row
                // 4 gives F4 and PG1 in row 0 gives PG2. Using row 0's length works because every
                // grid row has 11 cells.
                int OppositeCol = ArrangeGrid[0].Length - Col - 1;
                // Column 5 maps to itself, so midline electrodes such as Fz or Cz have no opposite
                // and return NOP.
                if (OppositeCol != Col)
                {
                    UID? op = ArrangeGrid[Row][OppositeCol];
                    // A mirrored cell that is empty also falls through to NOP.
                    if (op.HasValue) return op.Value;
                }
            }
            return UID.NOP;
        }

        /// <summary>
        /// Count of elements in UIDs Description list
        /// </summary>
        /// <returns></returns>
        public static int Count { get { return uidlist.Length; } }

        /// <summary>
        /// Returns UIDDescription object index by UID index
        /// </summary>
        /// <param name="uid">UID index value (not UID type)</param>
        /// <returns />
        private static int GetIndex(UID uid)
        {
            // The enum value is the UIDIndex position. -1 maps to row 0, the NOP row. Any other
            // negative value, or one of 1024 or more, throws IndexOutOfRangeException. An in-range
            // value without its own row or family already holds 0.
            int index = (int)uid; 
            if ( index != -1 )
                return UIDIndex[index];
            else
                return 0;	// NOP
        }

        /// <summary>
        /// Returns UIDDescription object by UID index
        /// </summary>
        /// <param name="uid">UID index value (not UID type)</param>
        /// <returns />
        public static UIDDescriptionEx GetUIDDescription(UID uid)
        {
            // For a family member this is the shared template row, so its uid field is the
            // family's first UID rather than the one asked for; GetDefaultUIDName gives the
            // member's own numbered name.
            int index = GetIndex(uid);
            return uidlist[index];
        }

        /// <summary>
        /// Returns UID type
        /// </summary>
        public static UTID GetType(UID uid)
        {
            // Unknown UIDs read the NOP row and so report UTID.NOP.
            return uidlist[GetIndex(uid)].Type; 
        }

        /// <summary>
        /// Returns UID subtype
        /// </summary>
        public static USTID GetSubType(UID uid)
        {
            // Family members share one row and so one subtype, e.g. every value from BIO0 to BIO69
            // gives BIOBase.
            return uidlist[GetIndex(uid)].SubType;
        }

        /// <summary>
        /// Returns UID name
        /// </summary>
        /// <param name="uid">UID whose String name must be returned</param>
        /// <returns>A substitute string containing the channel number specified by the index argument</returns>
        public static string GetDefaultUIDName(UID uid, int AlternateIndex = 0)
        {
            // index is the row number, not the UID value; it is also what the CH fallback below
            // prints.
            int index = GetIndex(uid);
            UIDDescriptionEx descr = uidlist[index];
            string Name = descr.Name;
            if (!string.IsNullOrEmpty(Name))
            {
                // Names containing '|' hold alternates. AlternateIndex picks one, and an index
                // outside the list falls back to the first. For example, "T3|T7|C7" gives T7 for 1
                // and T3 for 5 or -1.
                if (Name.Contains('|'))
                {
                    var test = Name.Split('|');
                    if (AlternateIndex >= 0 && AlternateIndex < test.Length)
                    {
                        Name = test[AlternateIndex];
                    }
                    else
                        Name = test[0];
                }
                // Rows whose FirstUID and LastUID differ are family templates, and the chosen
                // alternate is formatted with the member's offset from the template UID. For
                // example, BIO5 reads the BIO0 row at offset 5, so alternate 0 gives Poly5 and
                // alternate 2 gives Bio5.
                if (descr.FirstUID != descr.LastUID)
                {
                    // Offset from the template's UID; with AD4 four values above AD0, AD{0}
                    // becomes AD4.
                    int num = (int)uid - (int)descr.uid;
                    return string.Format(Name, num);
                }
            }
            else
            {
                // An empty or null name yields an empty string for SEP, and otherwise "CH" plus
                // the three-digit row index, e.g. row 7 gives CH007.
                if (uid == UID.SEP)
                    return "";
                return "CH" + index.ToString("D3");
            }
            // Single-UID rows return the chosen alternate unchanged.
            return Name;
        }

        /// <summary>
        /// Returns standard UID names 
        /// </summary>
        /// <param name="uid">UID whose String name must be returned</param>
        /// <returns>A substitute string containing the channel number specified by the index argument</returns>
        private static string[] GetStandardUIDNames(UID uid)
        {
            // Unlike GetDefaultUIDName, this formats the whole name first and then splits, so
            // every alternate carries the number: BIO3N yields Poly3N, Poly3N+ and Bio3N.
            int index = GetIndex(uid);
            UIDDescriptionEx descr = uidlist[index];
            string Name = descr.Name;

            if (descr.FirstUID != descr.LastUID)
            {
                int num = (int)uid - (int)descr.uid;
                // string.Format replaces every {0} in the joined string at once; names without a
                // placeholder come back unchanged.
                Name = string.Format(Name, num);
            }

            // Splitting on '|' turns each alternate into its own candidate for the name search.
            if (!String.IsNullOrEmpty(Name))
                return Name.Split('|');

            // An empty name still gives one empty entry, so callers can always iterate the result.
            return new string[] { "" };
        }

        /// <summary>
        /// Returns UID by string name in 
        /// </summary>
        public static UID GetUIDByName(string UIDName, UID FirstUID, UID LastUID, bool CaseSensitive = false)
        {
            // The input is trimmed before comparing. A case-sensitive search matches stored names
            // exactly as written. A null UIDName throws here.
            string ln = UIDName.Trim();
            // Special cases
            if (ln.ToUpper() == "AA")
                return UID.AADIFF;
            // Like the AA check above, this ECG shortcut runs before the range scan and ignores
            // CaseSensitive, FirstUID and LastUID; it maps to BIO1.
            if (ln.ToUpper() == "ECG")
                return UID.BIO1;

            // LastUID itself is not tested: the scan covers FirstUID up to one below LastUID, in
            // ascending value order. Where two UIDs share a name, such as A1 and A1_ACT (both
            // A1|M1), the one with the lower value inside the range is returned.
            for (UID ux = FirstUID; ux < LastUID; ux++)
            {
                // Each step gets names through GetStandardUIDNames, so family members compare by
                // their numbered names, e.g. input "bio12" matches BIO12 via its Bio12 alternate.
                var names = GetStandardUIDNames(ux);
                foreach (string nm in names)
                {
                    if (!CaseSensitive)
                    {
                        // Both sides are upper-cased, so "fp1" matches the stored Fp1.
                        if (nm.ToUpper() == ln.ToUpper()) return ux;
                    }
                    else
                    {
                        if (nm == ln) return ux;
                    }
                }
            }
            
            // NOP signals that no name in the range matched.
            return UID.NOP;
        }

        /// <summary>
        /// Returns UID by name UIDName
        /// </summary>
        /// <param name="CaseSensitive">Case sensivity flag</param>
        public static UID GetUIDByName(string UIDName, bool CaseSensitive = false) 
        { 
            // The default range runs from RF up to, but not including, INVALID.
            return GetUIDByName(UIDName, UID.RF, UID.INVALID, CaseSensitive); 
        }
        #endregion

        #region UIDs Order

        /// <summary>
        /// Types of UID Order
        /// </summary>
        public enum UIDOrderType 
        {
            /// <summary>
            /// Order via UID values
            /// </summary>
            UID = 0,

            /// <summary>
            /// Order of UIDs dued to the list
            /// </summary>
            StandardOrder = 1,

            /// <summary>
            /// Head order (the same used in PRO-chain config screen)
            /// </summary>
            HeadOrder = 2,

            // names other parts use
            SameFrequency = 3,
        }

        /// <summary>
        /// Returns Head Order of UID whose index is uid
        /// </summary>
        /// <param name="uid">Specified UID</param>
        /// <param name="OrderType">Type of order</param>
        /// <returns></returns>
        public static int GetOrder(UID uid, UIDOrderType OrderType = UIDOrderType.StandardOrder)
        {
            // HeadOrder and StandardOrder read the table; UID, SameFrequency and any other value
            // fall through to the raw enum value.
            switch (OrderType)
            {
                case UIDOrderType.HeadOrder:
                    return GetHeadOrder(uid);
                case UIDOrderType.StandardOrder:
                    return GetStandardOrder(uid);
            }
            
            return (int)uid;
        }

        /// <summary>
        /// Returns Head Order of UID whose index is uid
        /// </summary>
        /// <returns></returns>
        private static int GetHeadOrder(UID uid)
        {
            // Grid electrodes carry the row-major position set by UpdateUIDParameters; other rows
            // keep their table value, e.g. 999 for NOREF and 601 for the pulse rows.
            return uidlist[GetIndex(uid)].HeadOrder;
        }

        /// <summary>
        /// Returns Standard Order of UID whose index is uid
        /// </summary>
        /// <returns></returns>
        private static int GetStandardOrder(UID uid)
        {
            // All grid electrodes return 1; other rows keep their table value, e.g. 2 for BIO, 3
            // for AADIFF and 800 for the references.
            return uidlist[GetIndex(uid)].StandardOrder;
        }

        /// <summary>
        /// Compares two UIDs to determine their relative placement in the sort order
        /// -1 meains that UID1 &lt; UID2 
        ///  0 equal
        ///  1 UID1 &gt; UID2
        /// </summary>
        public static int Compare(UID uid1, UID uid2, UIDOrderType OrderType)
        {
            // Equal UIDs short-circuit before any lookup.
            if (uid1 == uid2) return 0;
            int order1 = GetOrder(uid1, OrderType);
            int order2 = GetOrder(uid2, OrderType);
            if (order1 > order2) return 1;
            if (order1 < order2) return -1;
            // Ties in order fall back to UID value, so two distinct UIDs never compare equal. BIO3
            // and BIO7 share the BIO0 row's StandardOrder 2, so their values decide.
            if (uid1 > uid2) return 1;
            return -1;
        }
        #endregion

        #region Other UIDDescription parameters

        /// <summary>
        /// Returns psicial coordinate by UID
        /// </summary>
        public static float GetPhi(UID uid)
        {
            // Returns the stored Phi, which for EEG_f grid rows already includes the 11.25 shift
            // made at startup.
            return uidlist[GetIndex(uid)].fPhi;
        }
        /// <summary>
        /// Returns theta coordinate by UID
        /// </summary>
        public static float GetTheta(UID uid)
        {
            // Theta is not changed after the table is built.
            return uidlist[GetIndex(uid)].fTheta;
        }
        /// <summary>
        /// Returns x coordinate by UID
        /// </summary>
        public static float GetX(UID uid)
        {
            // X is the same stored Phi that GetPhi returns; no projection is applied.
            return uidlist[GetIndex(uid)].fPhi;
        }
        /// <summary>
        /// Returns y coordinate by UID
        /// </summary>
        public static float GetY(UID uid)
        {
            // Y is the same stored Theta that GetTheta returns.
            return uidlist[GetIndex(uid)].fTheta;
        }
        /// <summary>
        /// Returns Default align by UID
        /// </summary>
        public static GenericAlign GetDefaultAlign(this UID uid)
        {
            // Declared with this, so it can be called as uid.GetDefaultAlign(); family members
            // share their template's alignment.
            return uidlist[GetIndex(uid)].DefaultAlign;
        }
        /// <summary>
        /// Returns MeasureUnit by UID
        /// </summary>
        public static MeasureUnits GetMeasureUnits(UID uid)
        {
            // The unit comes from the row, e.g. CHR gives MeasureUnits.CHR and SAT gives
            // Saturation.
            return uidlist[GetIndex(uid)].MeasureUnit;
        }

        #endregion

        #region UID referent supports
        /// <summary>
        /// Returns true if UID is a reference electrode
        /// </summary>
        /// <param name="RefModeList"></param>
        /// <returns></returns>
        public static bool IsHardwareReferent(System.Collections.Generic.List<ReferentOperationMode> RefModeList, UID uid)
        {
            // A null or empty list means no mode applies, so the result is false.
            if (RefModeList != null)
                foreach (ReferentOperationMode rm in RefModeList)
                {
                    // The uid counts as a hardware reference if any one listed mode marks it so;
                    // the loop stops at the first such mode.
                    bool IsReferent = ReferentForge.IsUIDHardwareRerefentElectrode(uid, rm);
                    if (IsReferent) return true;
                }

            return false;
        }

        /// <summary>
        /// The four averaging references, matching the rows with subtype Average.
        /// </summary>
        public static bool IsAverageReferent(UID uid)
        {
            return (uid == UID.AV || uid == UID.AVL || uid == UID.AVR || uid == UID.AVW);
        }
        /// <summary>
        /// Gives 0..3 exactly for the UIDs IsAverageReferent accepts, in the order AV, AVL, AVR,
        /// AVW, and -1 for all others. The result can therefore index a four-entry matrix after a
        /// &gt;= 0 check.
        /// </summary>
        public static int GetAverageReferentMatrixIndex(UID uid)
        {
            switch (uid)
            {
                case UID.AV: return 0;
                case UID.AVL: return 1;
                case UID.AVR: return 2;
                case UID.AVW: return 3;
                default: return -1;
            }
        }
        #endregion

        #region Checking UID and UIDType
        /// <summary>
        /// Returns true if uid type is emitter: i.e starts hardware
        /// </summary>
        public static bool IsEmitter(this UTID type) 
        {
            // Only EEG, BIO, PULSE and EXTRA count; REF, SRV, AD and NOP types return false.
            return (type == UTID.EEG || type == UTID.BIO || type == UTID.PULSE || type == UTID.EXTRA);
        }
        /// <summary>
        /// Returns true if uid value is emitter: i.e starts hardware
        /// </summary>
        public static bool IsEmitter(this UID uid) { return IsEmitter(UIDDefaultsEx.GetType(uid)); }
        /// <summary>
        /// Returns true if uid is event flag
        /// </summary>
        public static bool IsEvent(UID uid) { return uid == UID.EVENT; }
        /// <summary>
        /// Returns true if uid is central EEG UID, i.e Fz/Cz/Pz
        /// </summary>
        public static bool IsCenterUID(UID uid)
        {
            // Tests that every bit of EEGCentral is set in the row's subtype, so a subtype
            // carrying only some of those bits returns false.
            USTID ust = UIDDefaultsEx.GetSubType(uid);
            return (ust & USTID.EEGCentral) == USTID.EEGCentral;
        }
        /// <summary>
        /// Returns true if uid is a pure EEG UID (all sub sets)
        /// </summary>
        public static bool IsPureEEG(UID uid) { return uid >= PURE_EEG_FIRST && uid <= PURE_EEG_TOTAL_LAST; }
        /// <summary>
        /// Inclusive range checks on enum values; they rely on each family's members lying between
        /// its FIRST and LAST constants.
        /// </summary>
        public static bool IsBIO(UID uid) { return uid >= UIDDefaultsEx.BIO_FIRST && uid <= UIDDefaultsEx.BIO_LAST; }
        /// <summary>
        /// Pulse channels are matched by name, not by range.
        /// </summary>
        public static bool IsPULSE(UID uid) { return uid == UID.SAT || uid == UID.CHR; }

        public static bool IsBION(UID uid) { return uid >= UIDDefaultsEx.BION_FIRST && uid <= UIDDefaultsEx.BION_LAST; }
        public static bool IsComplex(UID uid) { return uid >= UIDDefaultsEx.COMPLEX_FIRST && uid <= UIDDefaultsEx.COMPLEX_LAST; }
        public static bool IsLogicN(UID uid) { return uid >= UIDDefaultsEx.N_FIRST && uid <= UIDDefaultsEx.N_LAST; }
        public static bool IsExtra(UID uid) { return uid >= UIDDefaultsEx.EXTRA_FIRST && uid <= UIDDefaultsEx.EXTRA_LAST; }
        public static bool IsAD(UID uid) { return uid >= UIDDefaultsEx.AD_FIRST && uid <= UIDDefaultsEx.AD_LAST; }
        /// <summary>
        /// VOID0..VOID15 inclusive, the spare family that shares one template row.
        /// </summary>
        public static bool IsVOID(UID uid) { return uid >= VOID_FIRST && uid <= VOID_LAST; }
        /// <summary>
        /// Returns TRUE if "filters" bit is set and UIDType is not: times, pulse, other(x)
        /// </summary>
        public static bool IsFilterable(UTID UIDType)
        {
            // Only the type is tested: EEG, EXTRA and BIO give true; PULSE, REF, SRV, AD and NOP
            // give false.
            return UIDType == UTID.EEG || UIDType == UTID.EXTRA || UIDType == UTID.BIO;
        }
        #endregion 

        #region Related UIDs
        /// <summary>
        /// Returns twin BIO/BION or A1/A2 UIDs. Returns UIDDefaultsEx.NOP if UID is not BIO series
        /// </summary>
        public static UID GetTwinUID(UID uid)
        {
            // Ear references pair directly, both as plain references (A1/A2) and as active
            // channels (A1_ACT/A2_ACT).
            if (uid == UID.A1) return UID.A2;
            if (uid == UID.A2) return UID.A1;
            if (uid == UID.A1_ACT) return UID.A2_ACT;
            if (uid == UID.A2_ACT) return UID.A1_ACT;

            // The type comes from the table. The BIO and BIO-N families both read UTID.BIO, so
            // both reach the subtype split.
            UTID uidtype = UIDDefaultsEx.GetType(uid);

            if (uidtype == UTID.BIO)
            {
                USTID ust = UIDDefaultsEx.GetSubType(uid);
                // The twin is found by the same offset from the start of the other range. For
                // example, BIO3 maps to BIO3N. This relies on both ranges being contiguous. BIO
                // numbers above 47 have no twin and give NOP.
                if (ust == USTID.BIOBase) { UID twin = (uid - BIO_FIRST) + BION_FIRST; return twin <= BION_LAST ? twin : UID.NOP; }
                else if (ust == USTID.BIOSup) return (uid - BION_FIRST) + BIO_FIRST;
            }
            // Every other UID, including pulse and EEG channels, has no twin.
            return UID.NOP;
        }
        /// <summary>
        /// Returns index of N-sirrogate-device for UID number. Returns -1 if this UID is not a N-type
        /// </summary>
        public static int GetIndexForN(UID uid)
        {
            // Device indices count from the UID one above N: that UID gives 0, the next gives 1,
            // and N itself gives -1.
            if (uid.IsLogicN())
            {
                return (int)uid - (int)UIDDefaultsEx.N_FIRST - 1;
            }
            return -1;
        }
        /// <summary>
        /// Returns UID of N-type surrogate for Index of N-device
        /// </summary>
        public static UID GetNForIndex(int DeviceIndex)
        {
            // Inverse of GetIndexForN: DeviceIndex 0 gives the UID just above N.
            UID u = (UID)((int)UIDDefaultsEx.N_FIRST + 1 + DeviceIndex);
            // An index that lands outside N..N5 falls back to UID.N, e.g. one below -1 or one past
            // N5.
            if (u.IsLogicN())
            {
                return u;
            }
            return UID.N;
        }
        /// <summary>
        /// Returns true if RefUids contains either A1 or A2
        /// </summary>
        public static bool AreRelatedReferents(UID uid1, UID uid2)
        {
            // A UID is always related to itself.
            if (uid1 == uid2) return true;
            // A1-A2 -> related
            if (uid1 <= UID.A2)
            {
                // The pair tests run only when uid1's enum value is at most A2's; for a larger
                // uid1 the answer is false. Related pairs are A1/A2 and AVL/AVR, in either order.
                if (uid1 == UID.A1 && uid2 == UID.A2) return true;
                if (uid1 == UID.A2 && uid2 == UID.A1) return true;
                if (uid1 == UID.AVL && uid2 == UID.AVR) return true;
                if (uid1 == UID.AVR && uid2 == UID.AVL) return true;
            }
            return false;
        }
        #endregion

        #region utilities for filters management
        /// <summary>
        /// Returns true if UIDTypeSeqt contains TypeValue
        /// </summary>
        public static bool BelongsUIDTypeSet(UTID TypeSet, UID uid)
        {
            // UTID is used as a bit set: the result is true when the uid's type shares any bit
            // with TypeSet, e.g. a set built as EEG|BIO accepts any BIO channel.
            UTID t = UIDDefaultsEx.GetType(uid);
            return (TypeSet & t) != 0;
        }
        /// <summary>
        /// Returns true if uid contains inverting filters
        /// </summary>
        public static bool IsInvertable(UID uid) { return IsBIO(uid) || uid.IsComplex(); }

        /// <summary>
        /// Returns TRUE if second signal could be combined with first for tandem filters
        /// </summary>
        public static bool CompatibleAsSecondary(UID uid, UTID PrimaryUidType)
        {
            // A NOP primary type places no restriction, so any secondary is accepted.
            if (PrimaryUidType != UTID.NOP)
            {
                var t = UIDDefaultsEx.GetType(uid);
                // BIO pairs only with BIO, and a non-BIO primary rejects a BIO secondary. For
                // example, primary EEG with BIO5 gives false, and with an EXTRA channel gives
                // true.
                if (PrimaryUidType == UTID.BIO)
                {
                    if (t != UTID.BIO) return false;
                }
                else
                {
                    if (t == UTID.BIO) return false;
                }
            }
            return true;
        }
        #endregion

        #region Related to inversing involving
        /// <summary>
        /// Three coefficients returned by GetInvolveFactors, one each for AA, A1 and A2. Each is 0,
        /// ±0.5 or ±1 there, and all zeros is the default result.
        /// </summary>
        public struct ReferentInvolveFactors
        {
            public float AAInvolveFactor;
            public float A1InvolveFactor;
            public float A2InvolveFactor;

            public override string ToString()
            {
                // float.ToString uses the current culture, so the text can vary, e.g. -0.5 may
                // print as -0,5.
                return "AA:" + AAInvolveFactor.ToString() + "  A1:" + A1InvolveFactor.ToString() + "  A2:" + A2InvolveFactor.ToString();
            }
        }

        /// <summary>
        /// Chooses factors from the reference UID and the processing mode derived from RefMode, and
        /// in Separated mode from the channel's alignment. uid matters only for A1_ACT and A2_ACT.
        /// </summary>
        public static ReferentInvolveFactors GetInvolveFactors(UID uid, UID RefUID, GenericAlign Align, ReferentOperationMode RefMode)
        {
            // Every field of the local struct must be assigned before Res can be returned, which
            // the three lines below do.
            ReferentInvolveFactors Res;
            Res.AAInvolveFactor = 0.0f;
            Res.A1InvolveFactor = 0.0f;
            Res.A2InvolveFactor = 0.0f;
            // Only A1, A2, RF and AA references involve recalculation
            if (RefUID != UID.A1 && RefUID != UID.A2 && RefUID != UID.RF && RefUID != UID.AARF)
                return Res;

            // The switch works on the mode returned by ProcessingMode(), not on RefMode as passed
            // in.
            ReferentOperationMode refMode = RefMode.ProcessingMode();

            switch (refMode)
            {
                // Joined mode involves nothing, whatever the reference.
                case ReferentOperationMode.Joined:
                    return Res;

                // In the A1 electrode mode, reference A1 gives zeros. Reference A2 sets A2 to -1,
                // and A1 to -1 only for A1_ACT. AARF sets A2 to -0.5. For example, uid A1_ACT with
                // reference A2 returns A1:-1 and A2:-1.
                case ReferentOperationMode.A1Electrode:
                    switch (RefUID)
                    {
                        case UID.A1:
                            break;
                        case UID.A2:
                            Res.A2InvolveFactor = -1.0f;
                            if (uid == UID.A1_ACT) Res.A1InvolveFactor = -1.0f; else Res.A1InvolveFactor = 0.0f;
                            break;
                        // RF gets no nonzero factor in any mode; the early guard lets it through
                        // only to reach these empty cases.
                        case UID.RF:
                            break;
                        case UID.AARF:
                            Res.A1InvolveFactor = 0.0f;
                            Res.A2InvolveFactor = -0.5f;
                            break;
                    }
                    break;

                // Mirror of the A1 electrode case with the ears swapped. For example, uid A2_ACT
                // with reference A1 returns A1:-1 and A2:-1, and AARF sets A1 to -0.5.
                case ReferentOperationMode.A2Electrode:
                    switch (RefUID)
                    {
                        case UID.A1:
                            Res.A1InvolveFactor = -1.0f;
                            if (uid == UID.A2_ACT) Res.A2InvolveFactor = -1.0f; else Res.A2InvolveFactor = 0.0f;
                            break;
                        case UID.A2:
                            break;
                        case UID.RF:
                            break;
                        case UID.AARF:
                            Res.A1InvolveFactor = -0.5f;
                            Res.A2InvolveFactor = 0.0f;
                            break;
                    }
                    break;

                // These four modes set the chosen ear's factor to -1, or both ears to -0.5 for
                // AARF.
                case ReferentOperationMode.CustomElectrode:
                case ReferentOperationMode.Grounded:
                case ReferentOperationMode.RefElectrode:
                case ReferentOperationMode.RefAuxElectrode:
                    switch (RefUID)
                    {
                        case UID.A1:
                            Res.A1InvolveFactor = -1.0f;
                            break;
                        case UID.A2:
                            Res.A2InvolveFactor = -1.0f;
                            break;
                        case UID.RF:
                            break;
                        case UID.AARF:
                            Res.A1InvolveFactor = -0.5f;
                            Res.A2InvolveFactor = -0.5f;
                            break;
                    }
                    break;

                // Separated mode uses only the AA factor, chosen by alignment. Reference A1 gives
                // -1 for any non-left channel, A2 gives +1 for left ones, and AARF gives +0.5 for
                // left and -0.5 otherwise. For example, Align Right with reference A1 yields
                // AA:-1; GenericAlign.None counts as non-left.
                case ReferentOperationMode.Separated:
                    switch (RefUID)
                    {
                        case UID.A1:
                            if (Align != GenericAlign.Left) Res.AAInvolveFactor = -1.0f;
                            break;
                        case UID.A2:
                            if (Align == GenericAlign.Left) Res.AAInvolveFactor = +1.0f;
                            break;
                        case UID.RF:
                            break;
                        case UID.AARF:
                            Res.AAInvolveFactor = (Align == GenericAlign.Left) ? 0.5f : -0.5f;
                            break;
                    }
                    break;

                // Linked mode sets both ears at half weight with opposite signs: reference A1
                // gives A1 -0.5 and A2 +0.5, reference A2 the reverse, and AARF zeros.
                case ReferentOperationMode.LinkedElectrodes:
                    switch (RefUID)
                    {
                        case UID.A1:
                            Res.A1InvolveFactor = -0.5f;
                            Res.A2InvolveFactor = +0.5f;
                            break;
                        case UID.A2:
                            Res.A1InvolveFactor = +0.5f;
                            Res.A2InvolveFactor = -0.5f;
                            break;
                        case UID.RF:
                            break;
                        case UID.AARF:
                            break;
                    }
                    break;

                // LinkedElectrodesEx leaves all factors at zero.
                case ReferentOperationMode.LinkedElectrodesEx:
                    break;
                
                case ReferentOperationMode.Unassigned:
                    return Res;
            }

            // Modes without a case of their own also return zeros.
            return Res;
        }
        #endregion
    }
}
