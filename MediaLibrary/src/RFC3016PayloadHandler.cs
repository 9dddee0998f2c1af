using MediaLibrary.Common;
using MediaLibraryContracts;
using NLog;
using System.Runtime.InteropServices;

namespace MediaLibrary
{
  public class RFC3016PayloadHandler : RtpPayloadHandler
  {
    private static Logger logger = LogManager.GetCurrentClassLogger();
    #region Implementation of IRtpPayloadHandler

    public override MediaContext CreateContext(MediaDescription Description)
    {
      VideoContext mc = null;
      int ClockRate = Description.GetSampleRate();
      int framrate = Description.GetFramrate();

      // When parsing fails, null is returned and no context is created.
      if (ParseDescription(Description))
      {
        mc = new VideoContext();
        mc.CodecId = CodecId.MP4;
        mc.ClockRate = ClockRate;
        mc.FrameRate = framrate;

      }
      return mc;
    }

    #endregion

    #region Privete methods
    private bool ParseDescription(MediaDescription Description)
    {
      return true;
    }



    public override MediaPacket Process(RtpPacket rtp, double arrival)
    {
      if (rtp == null)
      {
        return null;
      }
      // check if payload is empty, if so return
      if (rtp.PayloadLength == 0)
      {
        return null;
      }

      //get the length of the packet which is the same as the length of the payload
      int length = rtp.PayloadLength;
      //needed for data copying
      int dest = 0;
      //for the calling code to know how to route the packet to the correct buffer.
      int streamID;

      // Only the top two bits of payload byte 4 are tested, and only when the payload is longer
      // than 4 bytes; any nonzero value routes to stream 0, while shorter payloads always go to
      // stream 1.
      if (length > 4 && (Marshal.ReadByte(rtp.Payload, 4) & 0xC0) >> 6 != 0)
      {
        //AV packet
        streamID = 0;
      }
      else
      {
        //Default packet
        streamID = 1;
      }

      // The buffer is sized to this one payload, so copying more than length bytes into it would
      // overrun.
      MediaPacket mp = new MediaPacket(length, rtp.Timestamp, streamID, arrival, -1);

      //Copy the payload to the new buffer
      NativeMethods.CopyMemory(mp.data + dest, rtp.Payload, rtp.PayloadLength);

      dest += rtp.PayloadLength;
      //add packet to the buffer
      packetBuffer.Add(mp);

      // check the marker bit
      if (rtp.IsMarker)
      {
        // The marker bit closes the frame, so every packet buffered since the last marker is
        // combined and returned together; packets without it return null.
        return FinalizeBuffer();
      }

      return null;
    }
    #endregion

  }
}
