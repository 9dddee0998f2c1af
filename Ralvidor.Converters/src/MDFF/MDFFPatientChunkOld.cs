/*
 * Reads the older patient record layout, MDFF6PatientData, from a chunk and copies its text fields
 * into the file's patient data object. It takes the same path as MDFFPatientChunk: seek past the
 * chunk header, read Size bytes, lay the struct over the buffer with BinarySerializer.ReadStruct,
 * check the chunk size, then copy the decoded strings. This layout begins with a 16-bit size and a
 * 32-bit record number instead of two flag bytes. It has no age field and ends with one 256-byte
 * reserved block, so the record spans 784 bytes.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Represents a patient data chunk
    /// </summary>
    internal class MDFFPatientChunkOld : MDFFChunkBase
    {
        /// <summary>
        /// Patient data structure
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "To Discuss: QX")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1307:AccessibleFieldsMustBeginWithUpperCaseLetter", Justification = "To Discuss: QX")]
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        public unsafe struct MDFF6PatientData
        {
            /// <summary>
            /// Gets chunk structure size
            /// </summary>
            [FieldOffset(0)]
            public Int16 sSize;
            /// <summary>
            /// Base record number to get time value from
            /// </summary>
            [FieldOffset(2)]
            public UInt32 lBaseRecordNumber;

            /// <summary>
            /// Text buffers begin at 6, right after sSize (2 bytes) and lBaseRecordNumber (4
            /// bytes). Each later offset is the previous offset plus its length, e.g. 6 + 13 = 19
            /// for ExaminationName.
            /// </summary>
            [FieldOffset(6)]
            private fixed byte CodeStr[13];
            [FieldOffset(19)]
            private fixed byte ExaminationName[53];
            [FieldOffset(72)]
            private fixed byte ExaminationDate[13];
            [FieldOffset(85)]
            private fixed byte ExaminationTime[11];
            [FieldOffset(96)]
            private fixed byte PatientFullName[53];
            [FieldOffset(149)]
            private fixed byte PatientBirthDate[13];
            /// <summary>
            /// This layout has no age buffer, so gender follows the birth date directly at 149 + 13
            /// = 162.
            /// </summary>
            [FieldOffset(162)]
            private fixed byte PatientGender[2];
            [FieldOffset(164)]
            private fixed byte PatientAddress[53];
            [FieldOffset(217)]
            private fixed byte PatientPhone[23];
            [FieldOffset(240)]
            private fixed byte PatientPassport[33];
            [FieldOffset(273)]
            private fixed byte PatientJob[33];
            [FieldOffset(306)]
            private fixed byte PatientOccupation[33];
            [FieldOffset(339)]
            private fixed byte PatientSeniority[7];
            [FieldOffset(346)]
            private fixed byte PatientDirection[53];
            [FieldOffset(399)]
            private fixed byte PatientPreliminaryDiagnose[53];
            [FieldOffset(452)]
            private fixed byte PatientDiagnose[53];
            [FieldOffset(505)]
            private fixed byte DiseaseDocument[23];
            /// <summary>
            /// The layout ends at 528 + 256 = 784, which sets the struct size that LoadChunkData
            /// compares against.
            /// </summary>
            [FieldOffset(528)]
            private fixed byte PatientReserved[256];

            /// <summary>
            /// Gets patient's code
            /// </summary>
            public string Code
            {
                get
                {
                    // Pins the buffer while DecodeString reads it through the pointer, since the
                    // struct may live in movable memory. The length 13 matches CodeStr's declared
                    // size.
                    fixed (byte* code = CodeStr)
                        return Ralvidor.Essentials.StringOperations.DecodeString(code, 13);
                }
            }
            /// <summary>
            /// Gest examination name
            /// </summary>
            public string ExamName
            {
                get
                {
                    fixed (byte* exam = ExaminationName)
                        return Ralvidor.Essentials.StringOperations.DecodeString(exam, 53);
                }
            }
            /// <summary>
            /// Gets examination date
            /// </summary>
            public string ExamDate
            {
                get
                {
                    fixed (byte* date = ExaminationDate)
                        return Ralvidor.Essentials.StringOperations.DecodeString(date, 13);
                }
            }
            /// <summary>
            /// Gets examination time
            /// </summary>
            public string ExamTime
            {
                get
                {
                    fixed (byte* time = ExaminationTime)
                        return Ralvidor.Essentials.StringOperations.DecodeString(time, 11);
                }
            }
            /// <summary>
            /// Gets patient's full name
            /// </summary>
            public string FullName
            {
                get
                {
                    fixed (byte* name = PatientFullName)
                        return Ralvidor.Essentials.StringOperations.DecodeString(name, 53);
                }
            }
            /// <summary>
            /// Gets patient's birthday date
            /// </summary>
            public string BirthDate
            {
                get
                {
                    fixed (byte* bdate = PatientBirthDate)
                        return Ralvidor.Essentials.StringOperations.DecodeString(bdate, 13);
                }
            }
            /// <summary>
            /// Gets patient's gender
            /// </summary>
            public string Gender
            {
                get
                {
                    // Two bytes at offset 162, decoded the same way as in the newer layout even
                    // though the offset differs.
                    fixed (byte* gender = PatientGender)
                        return Ralvidor.Essentials.StringOperations.DecodeString(gender, 2);
                }
            }
            /// <summary>
            /// Gets patient's address
            /// </summary>
            public string Address
            {
                get
                {
                    fixed (byte* address = PatientAddress)
                        return Ralvidor.Essentials.StringOperations.DecodeString(address, 53);
                }
            }
            /// <summary>
            /// Gets patient's phone
            /// </summary>
            public string Phone
            {
                get
                {
                    fixed (byte* phone = PatientPhone)
                        return Ralvidor.Essentials.StringOperations.DecodeString(phone, 23);
                }
            }
            /// <summary>
            /// Gets patient's passport data
            /// </summary>
            public string Passport
            {
                get
                {
                    fixed (byte* passport = PatientPassport)
                        return Ralvidor.Essentials.StringOperations.DecodeString(passport, 33);
                }
            }
            /// <summary>
            /// Gets patient's job
            /// </summary>
            public string Job
            {
                get
                {
                    fixed (byte* job = PatientJob)
                        return Ralvidor.Essentials.StringOperations.DecodeString(job, 33);
                }
            }
            /// <summary>
            /// Gets patient's occupation
            /// </summary>
            public string Occupation
            {
                get
                {
                    fixed (byte* occupation = PatientOccupation)
                        return Ralvidor.Essentials.StringOperations.DecodeString(occupation, 33);
                }
            }
            /// <summary>
            /// Gets patient's seniority
            /// </summary>
            public string Seniority
            {
                get
                {
                    fixed (byte* seniority = PatientSeniority)
                        return Ralvidor.Essentials.StringOperations.DecodeString(seniority, 7);
                }
            }
            /// <summary>
            /// Gets patient's direction
            /// </summary>
            public string Direction
            {
                get
                {
                    fixed (byte* direction = PatientDirection)
                        return Ralvidor.Essentials.StringOperations.DecodeString(direction, 53);
                }
            }
            /// <summary>
            /// Gets patient's preliminary diagnose
            /// </summary>
            public string PreliminaryDiagnose
            {
                get
                {
                    fixed (byte* diagnose = PatientPreliminaryDiagnose)
                        return Ralvidor.Essentials.StringOperations.DecodeString(diagnose, 53);
                }
            }
            /// <summary>
            /// Gets patient's diagnose
            /// </summary>
            public string Diagnose
            {
                get
                {
                    fixed (byte* diagnose = PatientDiagnose)
                        return Ralvidor.Essentials.StringOperations.DecodeString(diagnose, 53);
                }
            }
            /// <summary>
            /// Gets diseas document
            /// </summary>
            public string Document
            {
                get
                {
                    fixed (byte* document = DiseaseDocument)
                        return Ralvidor.Essentials.StringOperations.DecodeString(document, 23);
                }
            }
            /// <summary>
            /// Gets reserved field
            /// </summary>
            public string Reserved
            {
                get
                {
                    fixed (byte* reserve = PatientReserved)
                        return Ralvidor.Essentials.StringOperations.DecodeString(reserve, 64);
                }
            }
        }
        /// <summary>
        /// Loads patient data from storage
        /// </summary>
        internal override bool LoadChunkData(MDFFFile file)
        {
            // A new object replaces any earlier patient data before reading starts, so a throw
            // below leaves it empty.
            file.PatData = new MDFFPatientData();

            // The header size comes from the marshalled chunk header struct. Size counts this
            // header, as the check further down requires.
            var fileheaderSize = Marshal.SizeOf(typeof(MDFFFile.MDFF_FileChunkHeader));

            byte[] bData = new byte[this.Size];
            // Positions the stream just after the chunk header so that bData starts with the first
            // byte of sSize.
            this.stream.Position = this.Position + fileheaderSize;
            this.stream.Read(bData, 0, bData.Length);

            // The struct size comes from the explicit layout: 784 with Pack = 1.
            var size = Marshal.SizeOf(typeof(MDFF6PatientData));

            int startPtr = 0;
            // The struct is mapped from index 0 of the buffer, so every FieldOffset is measured
            // from the byte after the chunk header.
            var s = BinarySerializer.ReadStruct<MDFF6PatientData>(bData, startPtr);

            // Size must be exactly 784 plus the header size. For example, with a 16-byte header
            // only a Size of 800 passes. A chunk of any other length is reported through
            // CommonProc.RaiseEncodedException with the same code and message as the newer reader.
            if (this.Size != size + fileheaderSize)
                CommonProc.RaiseEncodedException(838874114u, "Patient data structure size error.");

            // Only the text fields are copied; sSize, lBaseRecordNumber and the reserved block are
            // not. This layout has no age or comment, so PatData.Age and PatData.Comment keep
            // whatever the new MDFFPatientData starts with.
            file.PatData.Code = s.Code;               
            file.PatData.ExamName = s.ExamName;        
            file.PatData.ExamDate = s.ExamDate; 
            file.PatData.ExamTime = s.ExamTime; 
            file.PatData.FullName = s.FullName;
            file.PatData.BirthDate = s.BirthDate;
            file.PatData.Gender = s.Gender;
            file.PatData.Address = s.Address;
            file.PatData.Phone = s.Phone;
            file.PatData.Passport = s.Passport;
            file.PatData.Job = s.Job;
            file.PatData.Occupation = s.Occupation;
            file.PatData.Seniority = s.Seniority;
            file.PatData.Direction = s.Direction;
            file.PatData.PreliminaryDiagnose = s.PreliminaryDiagnose;
            file.PatData.Diagnose = s.Diagnose;
            file.PatData.Document = s.Document;

            // Returns true whenever the method gets this far; failures come out as exceptions
            // instead.
            return true;
        }
    }
}
