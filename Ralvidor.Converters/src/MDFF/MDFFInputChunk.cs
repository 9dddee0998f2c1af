/*
 * Parses the input chunk of an MDFF file into a list of MDFFInputChannelData records, one per
 * channel. LoadChunkData reads the whole chunk from the inherited stream into a buffer, skips the
 * chunk header plus four bytes, and hands the buffer to ExtractInputChunkData. That method walks a
 * table of channel records laid out as the three packed nested structs. It picks the struct from
 * the type byte each record carries and checks the record's declared size against that struct's
 * size before mapping it. Channel IDs pass through IDToUID, which remaps two special values, and
 * the resulting list replaces file.InputChannels on each load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralvidor.CommonData;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ralvidor.CommonData.BinarySerialization;
using Ralvidor.Essentials;

namespace Ralvidor.Converters.MDFF
    {
    /// <summary>
    /// Relies on the inherited stream, Position and Size members being set before LoadChunkData is
    /// called, since it reads from them directly.
    /// </summary>
    internal class MDFFInputChunk :MDFFChunkBase 
        {
        /// <summary>
        /// Byte-exact image of an event channel record (types 1 and 2). Explicit offsets with
        /// Pack=1 make Marshal.SizeOf the extent of the last field, bBytePerSample at offset 19, so
        /// 20 bytes, and the parser compares that against the record's own size.
        /// </summary>
        [StructLayout (LayoutKind .Explicit ,Pack =1)]
        struct MDFF7InputEventChannel 
            {
            [FieldOffset (0)]public Int16 sSize;
            [FieldOffset (2)]public Byte ucType;//almost 1 or 2

            /// <summary>
            /// sID is the raw channel identifier that the parser passes through IDToUID; sDataIndex
            /// is copied unchanged.
            /// </summary>
            [FieldOffset (3)]public Int16 sID;
            [FieldOffset (5)]public Int16 sDataIndex;

            //char[4] type!
            [FieldOffset (7)]unsafe fixed byte cName[4]; 

            /// <summary>
            /// Starts at offset 15, four bytes after the end of cName (offsets 7 to 10); offsets 11
            /// to 14 are not mapped by any field.
            /// </summary>
            [FieldOffset (15)]public Int32 iFreq;   //sampling 

            [FieldOffset (19)]public Byte bBytePerSample ;
            /// <summary>
            /// fixed pins the four name bytes so the pointer stays valid while
            /// StringOperations.DecodeString reads them.
            /// </summary>
            public unsafe String Name { get { fixed (byte* pc = cName) { return StringOperations.DecodeString(pc, 4); } } }
             /// <summary>
             /// Diagnostic text listing the raw fields with short tags, each preceded by a space.
             /// </summary>
             public override string ToString()
                 {
                 StringBuilder s = new StringBuilder ();
                 s.Append (" S=");s.Append (sSize);
                 s.Append (" T=");s.Append (ucType);
                 s.Append (" ID=");s.Append (sID);
                 s.Append (" IX=");s.Append (sDataIndex);
                 s.Append (" NM=");s.Append (Name );
                 s.Append (" Fr=");s.Append (iFreq);
                 s.Append (" bps=");s.Append (bBytePerSample );
                 return s.ToString();
                 }
            }

        /// <summary>
        /// Bio channel record (type 4): the event fields plus an attribute byte, four 10-byte
        /// values, a unit index and calibration buffers, ending with cBioSubType at offset 92, so
        /// Marshal.SizeOf gives 93 bytes.
        /// </summary>
        [StructLayout (LayoutKind .Explicit ,Pack =1)]
        struct MDFF7InputBioChannel 
            {
            [FieldOffset (0)]public Int16 sSize;
            [FieldOffset (2)]public Byte ucType;
            [FieldOffset (3)]public Int16 sID;
            [FieldOffset (5)]public Int16 sDataIndex;

            //char[4] type!
            [FieldOffset (7)]unsafe fixed byte cName[4]; 


            [FieldOffset (15)]public Int32 iFreq;   //sampling 
            [FieldOffset (19)]public Byte bBytePerSample ;

            /// <summary>
            /// bAttr packs two values that the parser splits: bits 0 and 1 select the alignment,
            /// bits 3 and up give FSI.
            /// </summary>
            [FieldOffset (20)]public Byte bAttr; 
            /// <summary>
            /// Each 10-byte buffer holds a number that the matching property converts to double
            /// through ExtendedFloatConverter.
            /// </summary>
            [FieldOffset (21)]unsafe fixed byte exHiFreq[10];
            [FieldOffset (31)]unsafe fixed byte exLowFreq[10];
            [FieldOffset (41)]unsafe fixed byte exNotchFreq[10];
            [FieldOffset (51)]unsafe fixed byte unitsParSample[10];
            [FieldOffset (61)]public Byte bUnitNameIndex;
                
            [FieldOffset (62)]unsafe fixed byte _dCalOffset[10];
            [FieldOffset (72)]unsafe fixed byte _dCalGain[10];
            [FieldOffset (82)]unsafe fixed byte _dCalGain2[10];
            [FieldOffset (92)]public Byte cBioSubType;

            public unsafe String Name { get { fixed (byte* pc = cName) { return StringOperations.DecodeString(pc, 4); } } }
            public unsafe double HiFreq { get { fixed (byte* pc = exHiFreq) { return Ralvidor .CommonData .ExtendedFloatConverter .Convert (pc); } } }
            public unsafe double LowFreq { get { fixed (byte* pc = exLowFreq) { return Ralvidor .CommonData .ExtendedFloatConverter .Convert (pc); } } }
            public unsafe double NotchFreq { get { fixed (byte* pc = exNotchFreq) { return Ralvidor .CommonData .ExtendedFloatConverter .Convert (pc); } } }
            public unsafe double UnitsPerSample { get { fixed (byte* pc = unitsParSample) { return Ralvidor .CommonData .ExtendedFloatConverter .Convert (pc); } } }
             /// <summary>
             /// Prints the converted double values rather than the raw 10-byte buffers.
             /// </summary>
             public override string ToString()
                 {
                 StringBuilder s = new StringBuilder ();
                 s.Append (" S=");s.Append (sSize);
                 s.Append (" T=");s.Append (ucType);
                 s.Append (" ID=");s.Append (sID);
                 s.Append (" IX=");s.Append (sDataIndex);
                 s.Append (" NM=");s.Append (Name);
                 s.Append (" Fr=");s.Append (iFreq);
                 s.Append (" bps=");s.Append (bBytePerSample );
                 s.Append (" attr=");s.Append (bAttr );
                 s.Append (" hi=");s.Append (HiFreq );
                 s.Append (" low=");s.Append (LowFreq );
                 s.Append (" notch=");s.Append (NotchFreq );
                 s.Append (" UPS=");s.Append (UnitsPerSample );
                 s.Append (" uni=");s.Append (bUnitNameIndex);
                 return s.ToString();
                 }
            }

        /// <summary>
        /// EEG channel record (type 3): the same fields as the bio layout up to offset 91, then
        /// three 16-bit values in place of the bio subtype, ending at offset 97, so the struct is
        /// 98 bytes.
        /// </summary>
        [StructLayout (LayoutKind .Explicit ,Pack =1)]
        struct MDFF7InputEegChannel 
            {
            [FieldOffset (0)]public Int16 sSize;
            [FieldOffset (2)]public Byte ucType;

            [FieldOffset (3)]public Int16 sID;
            [FieldOffset (5)]public Int16 sDataIndex;

            //char[4] type!
            [FieldOffset (7)]unsafe fixed byte cName[4]; 


            [FieldOffset (15)]public Int32 iFreq;   //sampling 
            [FieldOffset (19)]public Byte bBytePerSample ;

            [FieldOffset (20)]public Byte bAttr; 
            [FieldOffset (21)]unsafe fixed byte exHiFreq[10];
            [FieldOffset (31)]unsafe fixed byte exLowFreq[10];
            [FieldOffset (41)]unsafe fixed byte exNotchFreq[10];
            [FieldOffset (51)]unsafe fixed byte unitsParSample[10];
            [FieldOffset (61)]public Byte bUnitNameIndex;
            
            [FieldOffset (62)]unsafe fixed byte _dCalOffset[10];
            [FieldOffset (72)]unsafe fixed byte _dCalGain[10];
            [FieldOffset (82)]unsafe fixed byte _dCalGain2[10];

            /// <summary>
            /// sPhi, sTheta and sRad are copied as they are into Phi, Theta and R; nothing here
            /// converts their units.
            /// </summary>
            [FieldOffset (92)]public Int16 sPhi;
            [FieldOffset (94)]public Int16 sTheta;
            [FieldOffset (96)]public Int16 sRad;  //96

            public unsafe String Name { get { fixed (byte* pc = cName) { return StringOperations.DecodeString(pc, 4); } } }
            public unsafe double HiFreq { get { fixed (byte* pc = exHiFreq) { return Ralvidor .CommonData .ExtendedFloatConverter .Convert (pc); } } }
            public unsafe double LowFreq { get { fixed (byte* pc = exLowFreq) { return Ralvidor .CommonData .ExtendedFloatConverter .Convert (pc); } } }
            public unsafe double NotchFreq { get { fixed (byte* pc = exNotchFreq) { return Ralvidor .CommonData .ExtendedFloatConverter .Convert (pc); } } }
            public unsafe double UnitsPerSample { get { fixed (byte* pc = unitsParSample) { return Ralvidor .CommonData .ExtendedFloatConverter .Convert (pc); } } }
             public override string ToString()
                 {
                  StringBuilder s = new StringBuilder ();
                  s.Append (" S=");s.Append (sSize);
                  s.Append (" T=");s.Append (ucType);
                  s.Append (" ID=");s.Append (sID);
                  s.Append (" IX=");s.Append (sDataIndex);
                  s.Append (" NM=");s.Append (Name);
                  s.Append (" Fr=");s.Append (iFreq);
                  s.Append (" bps=");s.Append (bBytePerSample );
                  s.Append (" attr=");s.Append (bAttr );
                  s.Append (" hi=");s.Append (HiFreq );
                  s.Append (" low=");s.Append (LowFreq );
                  s.Append (" notch=");s.Append (NotchFreq );
                  s.Append (" UPS=");s.Append (UnitsPerSample );
                  s.Append (" uni=");s.Append (bUnitNameIndex);
                  s.Append (" phi=");s.Append (sPhi);
                  s.Append (" theta=");s.Append (sTheta);
                  s.Append (" R=");s.Append (sRad);
                  return s.ToString();
                 }
            }



        /// <summary>
        /// Parses the channel table starting at pos and appends one record per known channel to
        /// InputChannels, returning the offset just past the last record. The table is an int total
        /// size, an int channel count, then that many records, each beginning with a 16-bit size
        /// and a type byte.
        /// </summary>
        protected int ExtractInputChunkData(List <MDFFInputChannelData > InputChannels ,Byte[] buff, int pos)
            {
            // The total size is only used to check that the table fits in buff; the loop advances
            // by per-channel sizes instead. E.g. pos 20 with a total of 500 needs buff.Length of
            // at least 520.
            int iAllStructSize = MDFFChunkBase.GetInt (buff, pos);
            if ((pos + iAllStructSize) > buff .Length)
                CommonProc.RaiseEncodedException (838874114u, "Input structure size overrun" );
            pos=pos+4; //Skip size
            
            // With a count of zero or below the loop does not run and pos is returned just past
            // the count.
            int iAllCh = GetInt(buff, pos);
            pos=pos+4;

            for (int iChan = 0; iChan < iAllCh; iChan++)
                {
                // Each record's own size is read first so that the bounds check covers the whole
                // record before ReadStruct touches it.
                Int16 sStructSize = GetShort (buff, pos);
                if ((pos + sStructSize) > buff .Length)
                    CommonProc.RaiseEncodedException (838874114u, "Input channel structure size overrun" );
                
                // The type byte sits at offset 2, matching ucType in all three structs.
                byte type = buff[pos + 2];

                MDFFInputChannelData dto  =null ;
                switch (type)
                    {
                    // Unrecognised types raise an encoded exception; dto stays null, so nothing is
                    // added for such a record.
                    default:
                        CommonProc.RaiseEncodedException (838874114u, "Input channel type unknown" );
                        break ;

                    // Types 1 and 2 share the event layout; the declared size must equal the
                    // 20-byte marshalled size, or an encoded exception is raised.
                    case 1: 
                    case 2://event 
                        int es = System.Runtime.InteropServices.Marshal.SizeOf (typeof(MDFF7InputEventChannel));
                        if(sStructSize != es )
                            CommonProc.RaiseEncodedException (838874114u, "Input EVENT channel structure size error" );
                        MDFF7InputEventChannel ie =BinarySerializer .ReadStruct <MDFF7InputEventChannel>(buff ,pos );

                        dto  = new MDFFInputChannelData ();
                        // Event records carry no filter, unit or attribute data, so those dto
                        // members keep their defaults.
                        dto.ID  =   IDToUID ( ie .sID) ;
                        dto.Name =  ie .Name ;

                        dto.DataIndex  =  ie .sDataIndex ;
                        dto.BytesPerSample =  ie .bBytePerSample ;
                        dto.SamplingFrequency  =  ie .iFreq ;

                        // sSize is the same two bytes as sStructSize, so the next record starts
                        // right after this one.
                        pos +=ie.sSize ;
                         break ;

                    case 3://eeg 
                        int ee =System.Runtime.InteropServices.Marshal.SizeOf (typeof(MDFF7InputEegChannel));
                        if(sStructSize != ee )
                            CommonProc.RaiseEncodedException (838874114u, "Input EEG channel structure size error" );
                        MDFF7InputEegChannel eeg =BinarySerializer .ReadStruct <MDFF7InputEegChannel>(buff ,pos );

                        dto  = new MDFFInputChannelData ();
                        dto.ID  =  IDToUID ( eeg .sID) ;
                        dto.Name =  eeg .Name ;

                        dto.DataIndex  =  eeg .sDataIndex ;
                        
                        // The filter values come from the 10-byte fields; UnitsPerSample below is
                        // narrowed to float, dropping precision beyond single.
                        dto.High =  eeg .HiFreq ;
                        dto.Low =  eeg .LowFreq ;
                        dto.Notch =  eeg .NotchFreq ;
                        
                        dto.UnitsPerSample  =  (float )eeg .UnitsPerSample ;
                        dto.BytesPerSample  =  eeg .bBytePerSample ;
                        dto.SamplingFrequency  =  eeg .iFreq ;
                         
                        // Alignment from bAttr, with bit 0 taking priority over bit 1: bAttr 3
                        // gives Align 1, bAttr 2 gives 2, and bAttr 4 gives 0.
                        dto.Align =  0;
                        if((eeg .bAttr &1)==1 )
                            dto.Align  =1;
                        else if((eeg .bAttr &2)==2 )
                            dto.Align  =2;

                        // FSI takes the bits from bit 3 upward, and bit 2 feeds neither value.
                        // E.g. bAttr 26 (binary 11010) gives FSI 3 and, with bit 0 clear and bit 1
                        // set, Align 2.
                        dto.FSI =eeg .bAttr >>3; 

                         dto.Phi =eeg .sPhi ;
                         dto.Theta =eeg .sTheta ;
                         dto.R  =eeg .sRad ;

                        pos +=eeg .sSize ;
                         break ;
                    // Bio records map like EEG ones, without the Phi, Theta and R values, and must
                    // be exactly 93 bytes.
                    case 4://bio
                         int bio =System.Runtime.InteropServices.Marshal.SizeOf (typeof(MDFF7InputBioChannel));
                         if(sStructSize != bio )
                             CommonProc.RaiseEncodedException (838874114u, "Input BIO channel structure size error" );
                         MDFF7InputBioChannel dso =BinarySerializer .ReadStruct <MDFF7InputBioChannel>(buff ,pos );

                         dto  = new MDFFInputChannelData ();
                         dto.ID  =  IDToUID ( dso .sID) ;
                         dto.Name =  dso .Name ;

                         dto.DataIndex  =  dso .sDataIndex ;
                        
                         dto.High =  dso .HiFreq ;
                         dto.Low =  dso .LowFreq ;
                         dto.Notch =  dso .NotchFreq ;
                        
                         dto.UnitsPerSample  =  (float )dso .UnitsPerSample ;
                         dto.BytesPerSample  =  dso .bBytePerSample ;
                         dto.SamplingFrequency  =  dso .iFreq ;
                         
                         // Same bAttr decoding as in the EEG case.
                         dto.Align  =0;
                        if((dso .bAttr &1)==1 )
                            dto.Align  =1;
                        else if((dso .bAttr &2)==2 )
                            dto.Align  =2;
                         
                         dto.FSI  =dso .bAttr  >>3; 
             
                         pos +=dso .sSize ;
                         break ;
                    }

                // dto is null only when the type was unknown and the exception call returned.
                if(dto !=null )
                    InputChannels .Add (dto ) ;
                }

            return pos;
            }


        #region implemented abstract members of MDFFChunkBase
        /// <summary>
        /// Loads the channel list for file by reading Size bytes from the inherited stream at this
        /// chunk's Position and parsing them from just past the chunk header and the following four
        /// bytes. Returns true whenever parsing finishes without an exception.
        /// </summary>
        internal override bool LoadChunkData (MDFFFile file )
            {
            // A fresh list is assigned before parsing, so channels from an earlier load are not
            // kept.
            file .InputChannels =new List <MDFFInputChannelData >();

            // The header size comes from the marshalled MDFF_FileChunkHeader layout, so the start
            // offset follows that struct's definition.
            int iHeaderSize =  System.Runtime.InteropServices.Marshal.SizeOf (typeof(MDFFFile .MDFF_FileChunkHeader));

            // The buffer spans the whole chunk, header included, which is why parsing starts past
            // the header rather than at zero.
            Byte[] buff = new Byte[Size ];
            stream .Position =  this.Position  ;
            stream .Read (buff ,0 ,buff .Length  );
            int iPos = iHeaderSize+ 4; //skip all header 
            iPos =  ExtractInputChunkData(file .InputChannels ,buff ,iPos );
            
            return true;
            }
        /// <summary>
        /// IDs conversion 
        /// </summary>
        public override UID IDToUID(int id)
            {
            // Two raw IDs are remapped: 253 to the EEGID.ID_Pg value cast to UID, and 250 to
            // UID.ID_MC_EVENTS. Any other number is cast directly, e.g. 5 becomes (UID)5.
            if(id == 253 )
                return (UID)EEGID .ID_Pg ;
            else if (id ==250 )
                return UID.ID_MC_EVENTS;
            
            return (UID)(id);
            }

        #endregion


    

        }
    }
