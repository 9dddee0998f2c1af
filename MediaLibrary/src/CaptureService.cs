/*
 * Provides the capture service that MEF exports under ICaptureService. Device discovery goes to a
 * DiscoveryService built with one ONVIF discovery provider per service instance, and its result
 * comes back as an array. AnalizeFile queues its work on the thread pool and returns at once, so
 * its callbacks run on a pool thread.
 */
using MediaLibraryContracts;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using NLog;
using System.Threading;

using System.Collections.Concurrent;

namespace MediaLibrary
{
    /// <summary>
    /// The Export attribute lets a MEF composition container supply this class wherever
    /// ICaptureService is imported.
    /// </summary>
    [Export(typeof(ICaptureService))]
    public class CaptureService : ICaptureService, IDisposable
    {
        public ICaptureDevice GetCaptureDevice(DiscoveryInfo info, String user, String pass, CameraParameters param)
        {
            return null;
        }     
        
        public DiscoveryInfo[] FindDevicesInfo()
        {
            // ToArray returns a new array, so later discovery does not change what the caller
            // holds.
            return discoveryService.GetVideoTransmitters(5, int.MaxValue).ToArray();
        }
        
        public void Dispose()
        {
        }
        
        public IDisposable[] JoinSink(ICaptureDevice device, IntPtr handle, bool detectBlink = false, ViewMode viewMode = ViewMode.None,
                                      Action<DateTime> onBlink = null)
        {
            var result = new List<IDisposable>();
            {                
                // FirstOrDefault yields null when the device has no video source; when there are
                // several, the first match wins.
                var source = device.MediaSources.FirstOrDefault(s => s.Context.MediaType == MediaSourceType.Video);
               
            }            
            
            {                
               var source = device.MediaSources.FirstOrDefault(s => s.Context.MediaType == MediaSourceType.Audio);
            }
            return result.ToArray();
        }
        
        public void AnalizeFile(FileAnalizeTuple[] files, long masterSamplingFrequency, Action<long, int> tolalSamples, Action<long> onBlink, Action onEnd)
        {
           
            // The method returns before the work runs, so callers learn of completion only through
            // onEnd.
            ThreadPool.QueueUserWorkItem(_ => 
            {
                try
                {
                                                         
                    // Enumerable.Sum over Int64 values is checked, so an overflowing total throws
                    // OverflowException, which the catch below logs; a null files array is logged
                    // the same way.
                    Debug.WriteLine("FINAL SUM " + files.Sum(f => f.ExpandedOffsetStart));
                }
                catch (Exception ex)
                {
                    // Exceptions go to debug output and are not rethrown, because an unhandled
                    // exception on a pool thread would end the process.
                    Debug.WriteLine("AnalizeFile failed: " + ex);
                }
                finally
                {
                    // Inside finally, so onEnd runs whether the work succeeds or fails.
                    onEnd();
                }
            });
        }
        
        public IVideoPlayer CreateVideoPlayer(String fileName, IntPtr handle, EventHandler<MediaPlayerProgressEventArgs> onMove, Object sync)
        {
           return null;                       
        }

        /// <summary>
        /// Each CaptureService instance creates its own discovery service when it is constructed.
        /// </summary>
        DiscoveryService discoveryService = new DiscoveryService(new[] { new OnvifDiscoveryProvider() });
    }
}
