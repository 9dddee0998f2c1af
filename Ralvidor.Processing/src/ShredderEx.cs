/*
 * Buffers streamed float samples per lane in a ring of VolumeLength entries and cuts the
 * accumulated stream into blocks of ShredLength, which overlap when ShredShift is shorter. Each
 * input portion is handled in a fixed order: AddPortion reserves space and returns the fill
 * origin, FillPortionData copies each lane's samples there, Split turns the accumulated span into
 * block bounds, and GetDataBlock copies one block per lane and bounds. The positions ExtractStart,
 * ExtractStop, reminder, DataOffset and Opened are shared by all lanes, so every lane must be
 * filled with the same portion before Split runs.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Ralvidor;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Ipp;


namespace Ralvidor.Processing
{
    public class ShredderEx
    {
        /// <summary>
        /// Switches on the Trace output of every step; it stays off unless changed here.
        /// </summary>
        bool DebugMessages = false;

        public List<ShredderLane> Lanes { get; private set; }


        /// <summary>
        /// Returns null rather than throwing when the index is out of range or after Destroy has
        /// cleared the list.
        /// </summary>
        public ShredderLane GetLane(int Index)
        {
            if(Lanes != null)
                if (Index >= 0 && Index < Lanes.Count)
                {
                    return Lanes[Index];
                }
            return null;
        }


        /// <summary>
        /// Finds a lane by matching both the primary and the secondary UID of its wrapper; returns
        /// null when no lane matches or Lanes is null.
        /// </summary>
        public ShredderLane GetLane(Wrapper wrapper)
        {
            ShredderLane ret_lane = null;
            if (Lanes != null)
                foreach (ShredderLane lane in Lanes)
                {
                    if (lane.WrapperLink.PrimaryUID == wrapper.PrimaryUID)
                    if (lane.WrapperLink.SecondaryUID == wrapper.SecondaryUID)
                    {
                        return lane;
                    }
                }

            return ret_lane;
        }
        


        /// <summary>
        /// The new lane's index equals its position in Lanes, and its buffer is sized from
        /// VolumeLength, which FillPortionData and GetDataBlock wrap around. The list is recreated
        /// if Destroy has nulled it.
        /// </summary>
        public ShredderLane CreateLane(Wrapper wrapper, int ResultDataLength)
        {
            if (Lanes == null)
                Lanes = new List<ShredderLane>();

            int NewIndex = Lanes.Count;
            ShredderLane lane = new ShredderLane(wrapper, VolumeLength, ResultDataLength, NewIndex);
            Lanes.Add(lane);

            return lane;
        }




        /// <summary>
        /// Size of the ring buffer; all stream positions are taken modulo this value.
        /// </summary>
        public long VolumeLength { get; private set; }
        /// <summary>
        /// Stream position at which the input ends, or -1 for no limit; Split uses it to decide how
        /// a short final span is handled.
        /// </summary>
        public long OffsetLimit { get; private set; }
        bool PortionVariableLengthLastEnabled;
        /// <summary>
        /// True when the next AddPortion starts a new data segment and must recompute DataOffset;
        /// Split sets it again after it emits a block.
        /// </summary>
        bool Opened = true;

        /// <summary>
        /// ExtractStart and ExtractStop are positions in the stream that only grow and are never
        /// reset: samples up to ExtractStop have been reserved, and blocks are cut from
        /// ExtractStart onward.
        /// </summary>
        long ExtractStart;
        long ExtractStop;

        /// <summary>
        /// Samples left over by the last Split that did not fill a whole block; the next segment's
        /// DataOffset is moved back by this amount.
        /// </summary>
        long reminder;

        /// <summary>
        /// Raw data offset attached to the next block Split emits.
        /// </summary>
        public long DataOffset;


        public ShredderEx(long VolumeLength, long OffsetLimit, bool PortionVariableLengthLastEnabled = true)
        {
            Lanes = new List<ShredderLane>();

            this.VolumeLength = VolumeLength;
            this.OffsetLimit = OffsetLimit;
            this.PortionVariableLengthLastEnabled = PortionVariableLengthLastEnabled;
            this.ExtractStart = 0;
            this.ExtractStop = 0;
            this.reminder = 0;
            this.DataOffset = 0;

            this.Opened = true;
        }


        /// <summary>
        /// After this Lanes is null, so GetLane returns null until CreateLane builds a new list.
        /// </summary>
        public void Destroy()
        {
            if (Lanes != null)
            {
                foreach (ShredderLane lane in Lanes)
                {
                    lane.Destroy();
                }
                Lanes = null;
            }
        }






        /// <summary>
        /// Adds portion data to continue accumulation or to start new, if previous has been cut
        /// </summary>
        /// <param name="InPortionLength"></param>
        /// <param name="_DataOffset">Raw data offset for new shredderdatablock</param>
        /// <returns></returns>
        public long AddPortion(long InPortionLength, long _DataOffset)
        {



            if (DebugMessages)
                System.Diagnostics.Trace.WriteLine("    in portion (" + InPortionLength.ToString() + ")");
            

            if (Opened)
            {
                

                if (DebugMessages)
                    System.Diagnostics.Trace.WriteLine("    new data segment start  (" + _DataOffset.ToString() + ")");
                

                // relax_offs corresponds to location of ExtractStart, as it is captured in context of reminder from previous block, we should correct back the data offset by amount of reminder current block has captured from the previous one
                if (reminder == 0)
                {
                    
                    if (DebugMessages)
                        System.Diagnostics.Trace.WriteLine("      ! 0 reminder on block start");
                }


                // Example: if the previous Split left reminder 2 and the new portion's raw offset
                // is 100, the segment starts at 98, because the 2 leftover samples lead the next
                // block.
                DataOffset = _DataOffset - reminder;
                

                if (DebugMessages)
                    System.Diagnostics.Trace.WriteLine("      new data start (" + DataOffset + ")   reminder (" + reminder.ToString() + ")");

                // Consumed here, so a later call while the segment stays open does not subtract it
                // again.
                reminder = 0;

                Opened = false;
            }
            else
            {

                if (DebugMessages)
                    System.Diagnostics.Trace.WriteLine("    old data open");
                
            }




            // The returned origin is the stream position where this portion's samples belong; pass
            // it to FillPortionData for every lane.
            long callorigin = ExtractStop;
            ExtractStop += InPortionLength;

            return callorigin;
        }



        /// <summary>
        /// Copies data from portion to internal volume on calculated space
        /// </summary>
        public void FillPortionData(ShredderLane lane, float[] indata, long FillOrigin, long AddPortionLength)
        {
            
            if (DebugMessages)
                System.Diagnostics.Trace.WriteLine("    Fill data");


            for (int i = 0; i < AddPortionLength; i++)
            {
                // The stream position wraps modulo VolumeLength, so a portion that crosses the end
                // of the buffer continues at index 0.
                long data_index = ((FillOrigin + i) % VolumeLength);
                lane.data[data_index] = indata[i];
            }

        }




        public List<ShredderDataBlockBounds> Split(long ShredLength, long ShredShift)
        {


            // A shift larger than the block, or a non-positive block length, falls back to shift
            // equal to length, which means blocks that do not overlap.
            if (ShredShift > ShredLength || ShredLength <= 0)
                ShredShift = ShredLength;


            // Prepare data portions
            List<ShredderDataBlockBounds> BoundsArray = new List<ShredderDataBlockBounds>();



            if (DebugMessages)
                System.Diagnostics.Trace.Write("    Split portions\n");


            // Example with ShredLength 4, ShredShift 2, ExtractStart 0, ExtractStop 10 and no
            // limit: bounds 0-4, 2-6, 4-8 and 6-10 are emitted, ExtractStart ends at 8, and the 2
            // samples left over become the reminder.
            while (true)
            {
                // Calculate actual portion length (reminder may happen)
                long _acclen = ExtractStop - ExtractStart;


                // finish splitting if there's no data anymore
                if ( _acclen <= 0)
                {
                    reminder = 0;
                    break;
                }


                if (_acclen < ShredLength)
                {
                    if (DebugMessages)
                        System.Diagnostics.Trace.Write("    fraction reminder (" + _acclen.ToString() + ")\n");


                    // check if the remainder is caused by getting out of volume limit, then to use it as last DataPortion
                    if (OffsetLimit != -1)
                        if (ExtractStop >= OffsetLimit)
                        {
                            if (PortionVariableLengthLastEnabled)
                            {
                                // With the end of input reached, the last block is shortened to
                                // the limit. Example: start 8, limit 10, block 4 gives bounds
                                // 8-10; ExtractStart then moves past the stop, so the next pass
                                // breaks with reminder 0.
                                _acclen = OffsetLimit - ExtractStart;
                            }
                            else
                            {
                                // When a variable-length last block is not allowed, the tail up to
                                // the limit is kept as reminder and no block is emitted.
                                reminder = OffsetLimit - ExtractStart;
                                break;
                            }
                        }
                        else
                        {
                            reminder = _acclen;
                            break;
                        }
                    else
                    {
                        reminder = _acclen;
                        break;
                    }
                }
                else
                    _acclen = ShredLength;


                if (DebugMessages)
                    System.Diagnostics.Trace.Write("    block split offs (" + ExtractStart.ToString() + ") stop (" + ExtractStop.ToString() + ") len (" + _acclen.ToString() + ")\n");



                // In the overlapping case the raw offset advances by the shift, matching how far
                // ExtractStart moves, not by the block length.
                if (ShredLength != ShredShift)
                {
                    long _resoffs = 0;
                    long _ressplitlen = ShredShift;
                    long BoundsStart = ExtractStart + _resoffs;
                    long BoundsStop = ExtractStart + _resoffs + _acclen;

                    if (DebugMessages)
                        System.Diagnostics.Trace.Write("      data segment (" + DataOffset.ToString() + ") at " + BoundsStart.ToString() + " - " + BoundsStop.ToString() + "\n");
                    ShredderDataBlockBounds bounds = new ShredderDataBlockBounds(BoundsStart, BoundsStop, DataOffset);
                    BoundsArray.Add(bounds);

                    // The DataOffset should increment somewhat less than the actual data length
                    DataOffset += ShredShift;


                    // IMPORTANT
                    Opened = true;

                    ExtractStart += _ressplitlen;
                }
                else
                {
                    long _resoffs = 0;
                    long _ressplitlen = ShredLength;
                    long BoundsStart = ExtractStart + _resoffs;
                    long BoundsStop = ExtractStart + _resoffs + _acclen;

                    if (DebugMessages)
                        System.Diagnostics.Trace.Write("      data segment (" + DataOffset.ToString() + ") at " + BoundsStart.ToString() + " - " + BoundsStop.ToString() + "\n");
                    ShredderDataBlockBounds bounds = new ShredderDataBlockBounds(BoundsStart, BoundsStop, DataOffset);
                    BoundsArray.Add(bounds);

                    // The DataOffset should increment the actual data length
                    DataOffset += _acclen;


                    // IMPORTANT
                    Opened = true;

                    // Advances by the full ShredLength even when the final block was shortened.
                    ExtractStart += _ressplitlen;

                }
            }

            return BoundsArray;
        }


        /// <summary>
        /// The returned array has DataPortionLength entries; only the first Stop - Start are
        /// copied, so any others stay zero.
        /// </summary>
        public ShredderDataBlock GetDataBlock(ShredderLane lane, ShredderDataBlockBounds bounds, long DataPortionLength)
        {

            long len = bounds.Stop - bounds.Start;

            if (DebugMessages)
                System.Diagnostics.Trace.WriteLine("    fetch segment");

            float[] data = new float[DataPortionLength];

            // copy shredder data to outer DataPortion array
            for (long i = 0; i < len; i++)
            {
                // Reads wrap modulo VolumeLength, just as FillPortionData writes, so a block that
                // crosses the end of the ring is read back in stream order.
                long data_index = (i + bounds.Start) % VolumeLength;
                data[i] = lane.data[data_index];
            }

            return new ShredderDataBlock(bounds.Offset, data);
        }



        // aux

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Shows the current extraction span and the object hash, which tells instances apart
            // in trace output.
            sb.Append("shr " + this.ExtractStart.ToString() + " - " + this.ExtractStop.ToString());
            sb.Append(" hash " + this.GetHashCode().ToString());
            return sb.ToString();
        }



    }
    

}
