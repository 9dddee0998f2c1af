/*
 * Holds the non-data sections of a single HRV file and maps recorder settings to HRV codes. The
 * constructor creates the header for a sampling frequency, an empty examination, a view with an
 * empty name, one channel with the given name, and empty fragment, mark and stimulus lists. The
 * static helpers turn a resource version, high-pass and low-pass frequencies and a notch filter
 * into HRV enum values or indices by exact match, with a fixed fallback when nothing matches.
 */
using Ralvidor.Essentials;
using Ralvidor.ObsaNor.Depository;
using System;
using System.Collections.Generic;

namespace Ralvidor.Converters.WinHRV
{
    /// <summary>
    /// Содержит описания секций единого HRV-файла (всё кроме данных)
    /// </summary>
    class WinHRVFileDef
    {
        /// <summary>
        /// Sections filled by the constructor; the three lists start empty.
        /// </summary>
        internal HRVHeader Header;
        internal HRVExamination Examination;
        internal HRViewComposite ViewComposite;
        internal ECGChannel BioChannel;
        internal List<HRVFrag> HRVFrags;
        internal List<HRVMark> HRVMarks;
        internal List<HRVStim> HRVStims;

        /// <summary>
        /// The sampling frequency goes only to the header, and the channel name only to the channel
        /// section.
        /// </summary>
        internal WinHRVFileDef(
                    short SamplingFrequency,
                    String ChannelName)
        {
            Header = new HRVHeader(SamplingFrequency);
            Examination = new HRVExamination();
            ViewComposite = new HRViewComposite("");
            BioChannel = new ECGChannel(ChannelName); 
            ///Секции

            HRVFrags = new List<HRVFrag>();

            HRVMarks = new List<HRVMark>();

            HRVStims = new List<HRVStim>();
        }

        /// <summary>
        /// Автоматически-вычисляемые коэффициенты - чтобы не запутаться с новыми версиями
        /// </summary>
        internal static HRVResourceVersion GetHRVResourceVersion(Int32 EEG9ResourceVersion)
        {
            // Maps each listed version number to one of six values. Any unlisted number, such as
            // 45 or a negative one, falls to the value that cases 38, 40 and 41 return.
            switch (EEG9ResourceVersion)
            {
                case 0: case 1: //"ЭЭГ-НФ" - на самом деле Elrevex201 5ФВ
                case 2: case 3:
                case 6: case 7:
                case 10: case 11:
                case 14: case 16:
                case 19: case 20: case 21: case 22: case 24:
                    return HRVResourceVersion.REG_VERSION_ELREVEX201_EEG_NB; //RS232

                case 4: case 5: //"ЭЭГ-ШФ" - Elrevex201
                case 8: case 9:
                case 12: case 13:
                case 15: case 17: case 18: case 23: case 25:
                    return HRVResourceVersion.REG_VERSION_ELREVEX201_EEG_WB; //RS232

                case 26:
                case 29:
                case 30:
                case 32: //ЭЭГ-нФ
                    return HRVResourceVersion.REG_VERSION_ELREVEX201_EEG_NB_FTDI;

                case 27:
                case 28:
                case 31: //ЭЭГ-шФ
                    return HRVResourceVersion.REG_VERSION_ELREVEX201_EEG_WB_FTDI;

                case 38:
                case 40:
                case 41:
                    return HRVResourceVersion.REG_VERSION_ELREVEX202_EEG_DC;
                case 37:
                case 39:
                    return HRVResourceVersion.REG_VERSION_ELREVEX202_EEG_AC;

                case 50:
                case 52:
                case 53:
                case 54:
                case 60:
                case 62:
                    return HRVResourceVersion.REG_VERSION_ELREVEX201M_EEG_WB;
                case 51:
                case 61:
                    return HRVResourceVersion.REG_VERSION_ELREVEX201M_EEG_NB;

                default:
                    break;
            }
            return HRVResourceVersion.REG_VERSION_ELREVEX202_EEG_DC;
        }

        /// <summary>
        /// Вычислить HighPassFilterHRVIndex - чтобы не запутаться с новыми версиями
        /// </summary>
        internal static Int32 GetHighPassFilterHRVIndex(Int32 EEG9ResourceVersion, Double EEG9HighPassFilterFrequency)
        {
            // The comparisons are exact. 5.30 gives 3, 1.60 gives 2, 0.53 gives 1, and 0.32, 0.16,
            // 0.08 and 0.0 give 0. Any other value, even one only slightly off a listed constant,
            // gives 3, the same as 5.30.
            if (EEG9HighPassFilterFrequency == 5.30)
                return 3;
            if (EEG9HighPassFilterFrequency == 1.60)
                return 2;
            if (EEG9HighPassFilterFrequency == 0.53)
                return 1;
            if (EEG9HighPassFilterFrequency == 0.32)
                return 0;
            if (EEG9HighPassFilterFrequency == 0.16)
                return 0;
            if (EEG9HighPassFilterFrequency == 0.08)
                return 0;
            if (EEG9HighPassFilterFrequency == 0.0)
                return 0;
            return 3;
        }

        /// <summary>
        /// Вычислить LowPassFilterHRVIndex - чтобы не запутаться с новыми версиями
        /// </summary>
        internal static Int32 GetLowPassFilterHRVIndex(Double EEG9LowPassFilterFrequency)
        {
            // The index of the matching frequency is the HRV index: 15 gives 0, 150 gives 4, 0.5
            // gives 5. The loop bound 7 is the array length.
            Double[] Check = new Double[] { 15.0, 30.0, 50.0, 70.0, 150.0, 0.5, 1.5 };
            for (Int32 i = 0; i < 7; i++)
            {
                if (EEG9LowPassFilterFrequency == Check[i])
                {
                    return i;
                }
            }
            // An unmatched frequency gives 4, the same as 150.
            return 4;
        }

        /// <summary>
        /// Вычислить RejectorFilterHRVIndex - чтобы не запутаться с новыми версиями
        /// </summary>
        internal static Int16 GetRejectorFilterHRVIndex(SoftFilter EEG9Rejector)
        {
            // Starts at 0, so a frequency or width outside the 50/60 and 5/10/15 combinations
            // stays 0.
            Int16 HRVRejector = 0;

            ///50-5
            if (EEG9Rejector.Freq == 50 && EEG9Rejector.Delta == 5)
            {
                HRVRejector = 1;
            }
            ///50-10
            else if (EEG9Rejector.Freq == 50 && EEG9Rejector.Delta == 10)
            {
                HRVRejector = 2;
            }
            ///50-15
            else if (EEG9Rejector.Freq == 50 && EEG9Rejector.Delta == 15)
            {
                HRVRejector = 3;
            }
            ///60-5
            else if (EEG9Rejector.Freq == 60 && EEG9Rejector.Delta == 5)
            {
                HRVRejector = 4;
            }
            ///60-10
            else if (EEG9Rejector.Freq == 60 && EEG9Rejector.Delta == 10)
            {
                HRVRejector = 5;
            }
            ///60-15
            else if (EEG9Rejector.Freq == 60 && EEG9Rejector.Delta == 15)
            {
                HRVRejector = 6;
            }

            // Any strict flag adds 6 on top of the base code. So a strict 60-10 filter gives 11,
            // and a strict unmatched filter gives 6, the same as a plain 60-15 filter.
            if ((EEG9Rejector.Flags & SoftFilter.NotchFlags.StrictMask) > 0) ///НЧ-П, ВЧ-П, Отрицательный
            {
                HRVRejector += 6;
            }
            return HRVRejector;
        }
    }

}
