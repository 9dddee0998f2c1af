/*
 * Maps a 512-byte examination record whose fields have the same offsets and sizes as
 * EEGExamination's, so the same byte block can be read through either struct.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.WinHRV
{
    [StructLayout(LayoutKind.Explicit, Size = 512, Pack = 4)]
    public unsafe struct HRVExamination
    {
        #region Extensible header member.
        [FieldOffset(0)]  public Int32 Reserved;

        /// <summary>
        /// Zero1 takes the bytes that EEGExamination calls ExaminationIdentifier.
        /// </summary>
        [FieldOffset(4)]  public fixed byte Zero1[12];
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
        /// Zero2 pads the record from byte 314 to byte 512.
        /// </summary>
        [FieldOffset(314)]  public fixed byte Zero2[198];
        #endregion
    }
}
