/*
 * Reads one fixed-layout patient record from a chunk of an MDFF stream and copies its text fields
 * into the file's patient data object. LoadChunkData seeks past the chunk header and fills a
 * buffer, then checks that the chunk length equals the header plus the record. It then lays
 * MDFF7PatientData over the buffer with BinarySerializer.ReadStruct. Each string property of the
 * struct pins one fixed byte buffer and decodes it with that buffer's length, so the offsets and
 * the lengths passed to DecodeString must stay in step. It uses stream, Position and Size from
 * MDFFChunkBase and replaces file.PatData on each call.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.BinarySerialization;
using System.Linq;
using System.Runtime.InteropServices;

namespace Ralvidor.Converters.MDFF
{
    /// <summary>
    /// Represents a patient data chunk
    /// </summary>
    internal class MDFFPatientChunk : MDFFChunkBase
    {
        /// <summary>
        /// Patient data structure
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "To Discuss: QX")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1307:AccessibleFieldsMustBeginWithUpperCaseLetter", Justification = "To Discuss: QX")]
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        public unsafe struct MDFF7PatientData
        {
            /// <summary>
            /// Flag, indicates a main patient
            /// </summary>
            [FieldOffset(0)]
            public byte isMainPatient;
            /// <summary>
            /// Flag, indicates a secondary data exists
            /// </summary>
            [FieldOffset(1)]
            public byte PatientDataExists;

            /// <summary>
            /// Offsets are byte positions inside the record, and bytes 2 to 7 carry no field. Each
            /// buffer ends where the next begins: 8 + 13 = 21 for ExaminationName and 21 + 53 = 74
            /// for ExaminationDate.
            /// </summary>
            [FieldOffset(8)]
            private fixed byte CodeStr[13];
            [FieldOffset(21)]
            private fixed byte ExaminationName[53];
            [FieldOffset(74)]
            private fixed byte ExaminationDate[13];
            [FieldOffset(87)]
            private fixed byte ExaminationTime[11];
            [FieldOffset(98)]
            private fixed byte PatientFullName[53];
            [FieldOffset(151)]
            private fixed byte PatientBirthDate[13];
            /// <summary>
            /// Age occupies bytes 164 to 167. Gender and every later field sit 6 bytes further in
            /// than in MDFF6PatientData: 2 bytes from CodeStr starting at 8 instead of 6, and 4
            /// bytes from this buffer.
            /// </summary>
            [FieldOffset(164)]
            private fixed byte PatientAge[4];
            [FieldOffset(168)]
            private fixed byte PatientGender[2];
            [FieldOffset(170)]
            private fixed byte PatientAddress[53];
            [FieldOffset(223)]
            private fixed byte PatientPhone[23];
            [FieldOffset(246)]
            private fixed byte PatientPassport[33];
            [FieldOffset(279)]
            private fixed byte PatientJob[33];
            [FieldOffset(312)]
            private fixed byte PatientOccupation[33];
            [FieldOffset(345)]
            private fixed byte PatientSeniority[7];
            [FieldOffset(352)]
            private fixed byte PatientDirection[53];
            [FieldOffset(405)]
            private fixed byte PatientPreliminaryDiagnose[53];
            [FieldOffset(458)]
            private fixed byte PatientDiagnose[53];
            [FieldOffset(511)]
            private fixed byte DiseaseDocument[23];
            /// <summary>
            /// Four 64-byte blocks follow one another from here: 534 + 64 = 598 for the comment,
            /// and 598 + 64 = 662 for the second reserved block.
            /// </summary>
            [FieldOffset(534)]
            private fixed byte PatientReserved[64];
            [FieldOffset(598)]
            private fixed byte PatientComment[64];
            [FieldOffset(662)]
            private fixed byte PatientReserved2[64];
            [FieldOffset(726)]
            private fixed byte PatientReserved3[64];
            /// <summary>
            /// The end of this buffer, 786 + 280 = 1066, is the furthest byte of the layout. With
            /// Pack = 1 it sets the struct size that LoadChunkData checks the chunk against.
            /// </summary>
            [FieldOffset(786)]
            private fixed byte PatientReserved4[280];

            /// <summary>
            /// Gets patient's code
            /// </summary>
            public string Code
            {
                get
                {
                    // The struct can live inside a movable object, so the buffer is pinned while
                    // DecodeString reads through the pointer. The length 13 must match CodeStr's
                    // declared size, or the decoder would read past the buffer or stop short of
                    // its end.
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
                    // Pinned and decoded over all 53 bytes of ExaminationName, the same pattern as
                    // Code.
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
            /// Gets patient's age
            /// </summary>
            public string Age
            {
                get
                {
                    // Age comes back as up to 4 bytes of text, not as a number, and no parsing
                    // happens here.
                    fixed (byte* age = PatientAge)
                        return Ralvidor.Essentials.StringOperations.DecodeString(age, 4);
                }
            }
            /// <summary>
            /// Gets patient's gender
            /// </summary>
            public string Gender
            {
                get
                {
                    // The gender field is only 2 bytes, so the decoded string is at most 2
                    // characters.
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
                    // Passes 64, the declared length of PatientReserved. Each reserved getter uses
                    // the length of its own buffer.
                    fixed (byte* reserve = PatientReserved)
                        return Ralvidor.Essentials.StringOperations.DecodeString(reserve, 64);
                }
            }
            /// <summary>
            /// Gets patients comment
            /// </summary>
            public string Comment
            {
                get
                {
                    fixed (byte* comment = PatientComment)
                        return Ralvidor.Essentials.StringOperations.DecodeString(comment, 64);
                }
            }
            /// <summary>
            /// Gets patients reqserved field 2
            /// </summary>
            public string Reserved2
            {
                get
                {
                    fixed (byte* reserve = PatientReserved2)
                        return Ralvidor.Essentials.StringOperations.DecodeString(reserve, 64);
                }
            }
            /// <summary>
            /// Gets patients reserved field 3
            /// </summary>
            public string Reserved3
            {
                get
                {
                    fixed (byte* reserve = PatientReserved3)
                        return Ralvidor.Essentials.StringOperations.DecodeString(reserve, 64);
                }
            }
            /// <summary>
            /// Gets patients reserved field 4
            /// </summary>
            public string Reserved4
            {
                get
                {
                    // The longest buffer in the record, decoded over all 280 declared bytes.
                    fixed (byte* reserve = PatientReserved4)
                        return Ralvidor.Essentials.StringOperations.DecodeString(reserve, 280);
                }
            }
        }
        /// <summary>
        /// Loads patient data from storage
        /// </summary>
        internal override bool LoadChunkData(MDFFFile file)
        {
            // A fresh object is assigned before any read. If a later step throws, file.PatData is
            // left empty rather than holding values from an earlier load.
            file.PatData = new MDFFPatientData();

            // The header size is taken from the marshalled layout of the chunk header struct. The
            // size check below shows that Size counts this header as well as the payload.
            var fileheaderSize = Marshal.SizeOf(typeof(MDFFFile.MDFF_FileChunkHeader));

            byte[] bData = new byte[this.Size];
            // Reading starts just after the chunk header, so index 0 of bData is the first byte of
            // the patient record.
            this.stream.Position = this.Position + fileheaderSize;
            // The buffer reaches the header's size past the chunk's end, so only the bytes
            // before that must be there.
            int total = 0, n;
            // Stream.Read may return fewer bytes than asked for. The loop repeats until the buffer
            // is full or Read returns 0 at the end of the stream.
            while (total < bData.Length && (n = this.stream.Read(bData, total, bData.Length - total)) > 0)
                total += n;
            // The test only needs the payload, Size minus the header. For example, with a 16-byte
            // header and Size 1082, at least 1066 bytes must arrive: 1070 passes and 1000 throws.
            if (total < bData.Length - fileheaderSize)
                throw new System.IO.EndOfStreamException("Patient data chunk is truncated.");

            var size = Marshal.SizeOf(typeof(MDFF7PatientData));
            // Size must equal the struct size plus the header exactly. A chunk of any other length
            // is reported through CommonProc.RaiseEncodedException with a fixed code and message.
            if (this.Size != size + fileheaderSize)
                CommonProc.RaiseEncodedException(838874114u, "Patient data structure size error.");

            int startPtr = 0;
            // ReadStruct maps the buffer from offset 0 onto the explicit layout, so the
            // FieldOffset values are measured from the first byte after the chunk header.
            var s = BinarySerializer.ReadStruct<MDFF7PatientData>(bData, startPtr);
            
            // Each property call pins its buffer and decodes it again. Only these text fields are
            // copied: the two flag bytes and the four reserved blocks stay in the struct and are
            // dropped.
            file.PatData.Code = s.Code;               
            file.PatData.ExamName = s.ExamName;        
            file.PatData.ExamDate = s.ExamDate; 
            file.PatData.ExamTime = s.ExamTime; 
            file.PatData.FullName = s.FullName;
            file.PatData.BirthDate = s.BirthDate;
            file.PatData.Age = s.Age;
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
            // Comment is the only one of the 64-byte blocks carried into PatData.
            file.PatData.Comment = s.Comment;    
            
            // Returns true on every path that reaches here; errors come out as exceptions instead.
            return true;
        }
    }
}
