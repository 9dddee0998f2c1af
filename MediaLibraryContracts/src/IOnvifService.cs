/*
 * Client contract for an ONVIF device. It connects with credentials, reads capabilities, selects a
 * media profile, and queries the stream URI and codec contexts. It also drives continuous
 * pan/tilt/zoom moves. The PTZ timeout defaults to "PT1S", an ISO 8601 duration of one second.
 */
using MediaLibraryContracts.deviceio;
using System;
using System.Net;

namespace MediaLibraryContracts
{
  public interface IOnvifService: IMediaFactoryItem
  {
     void Connect(Uri uri, NetworkCredential credential);
     void Disconnect();
     void Abort();

     DeviceCapabilities Capabilities { get; }

     bool SetMediaProfile(MediaProfile Profile);
     string GetMediaStreamUri();
     AudioContext GetAudioCodecContext();
     VideoContext GetVideoCodecContext();

     void ContinuousMovePtz20(float x, float y, float z, string timeout= "PT1S");
     void StopPtz20(bool pantilt, bool zoom);
  }
}
