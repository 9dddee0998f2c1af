/*
 * Maps a 512-byte examination record. An extensible header holds an identifier, name, date and
 * time, and patient details follow, each as a fixed byte buffer at an explicit offset. The length
 * constants let callers size copies into the text buffers without repeating the numbers.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinEEG
{
    [StructLayout(LayoutKind.Explicit, Size = 512, Pack = 4)]
    public unsafe struct EEGExamination
    {
        /// <summary>The lengths of the text fields below, in bytes.</summary>
        public const int NameArrayLength = 52, DateArrayLength = 12, TimeArrayLength = 10, PatientNameArrayLength = 52,
            PatientAddressArrayLength = 52, PatientCodeArrayLength = 32, PatientDiagnoseArrayLength = 52, PatientPreliminaryDiagnoseArrayLength = 22;

        #region Extensible header member.
        [FieldOffset(0)]  public Int32 Reserved;
        [FieldOffset(4)]  public fixed byte ExaminationIdentifier[12];
        /// <summary>
        /// The buffer sizes here are literals, so they must be kept equal to the matching constants
        /// above when either changes.
        /// </summary>
        [FieldOffset(16)]  public fixed byte Name[52];
        [FieldOffset(68)]  public fixed byte Date[12];
        [FieldOffset(80)]  public fixed byte Time[10];
        #endregion

        #region Patient info member.
        [FieldOffset(90)]  public fixed byte PatientName[52];        
        [FieldOffset(142)]  public fixed byte PatientBirthDate[12];
        [FieldOffset(154)]  public fixed byte PatientGender[2];
        [FieldOffset(156)]  public fixed byte PatientAddress[52];
        [FieldOffset(208)]  public fixed byte PatientCode[32];
        [FieldOffset(240)]  public fixed byte PatientDiagnose[52];
        [FieldOffset(292)]  public fixed byte PatientPreliminaryDiagnose[22];
        /// <summary>
        /// Reserved2 fills bytes 314 to 512, so the fields before it plus this padding make exactly
        /// the declared 512.
        /// </summary>
        [FieldOffset(314)]  public fixed byte Reserved2[198];
        #endregion
    }
}
