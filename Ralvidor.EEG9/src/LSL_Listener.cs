/*
 * Connects to a named LSL stream on a background task and passes each received sample to a
 * callback, with a time measured from the moment of connection. StartAsync only builds the task,
 * and the caller must start it. The task then finds the stream, opens an inlet, can measure the
 * clock offset, and pulls chunks until Close sets the volatile closing flag. Progress goes out as
 * strings through the event callback. The worker and Close share the inlet field and swap it out
 * atomically, so only one of them closes the stream.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Ralvidor.EEG9
{
    internal class LSL_Listener
    {
        /// <summary>
        /// True while the worker body runs. It is set when the body starts and cleared in its
        /// finally block.
        /// </summary>
        public bool Active { get; private set; }

        /// <summary>
        /// Volatile so that the resolve and pull loops see a Close call made from another thread.
        /// </summary>
        volatile bool closing;
        /// <summary>
        /// Held in a field so Close can reach the inlet from outside the task. It is null when no
        /// inlet is open.
        /// </summary>
        LSL_Wrapper.StreamInlet inlet;
        LslListenerParams lslListenerParams;

        /// <summary>
        /// Returns a Task that has not been started, so nothing connects until the caller starts
        /// it. Both handlers are optional.
        /// </summary>
        public Task StartAsync(LslListenerParams lslParams, Action<double, float[]> dataHandler = null, Action<string> eventHandler = null)
        {
            lslListenerParams = lslParams;

            Action<string> onEvent = (e) =>
            {
                eventHandler?.Invoke(e);
            };
            Action task = () =>
            {
                Active = true;
                closing = false;
                // Seconds allowed for each resolve attempt, for opening the stream, for time
                // correction and for each chunk pull. This limits how long a loop can go without
                // checking closing.
                double timeout = 5;
                try
                {
                    onEvent("Waiting for connection...");
                    LSL_Wrapper.StreamInfo resInfo = null;
                    while (!closing)
                    {
                        // Looks for streams whose name property equals the configured name. If
                        // none is found, it tries again after the timeout until closing is set.
                        LSL_Wrapper.StreamInfo[] infos = LSL_Wrapper.resolve_stream("name", lslListenerParams.Name, 0, timeout);
                        if (infos != null && infos.Length > 0)
                        {
                            resInfo = infos.FirstOrDefault();
                            break;
                        }
                    }
                    // If closing was set while resolving, no inlet is opened and the task goes
                    // straight to cleanup.
                    if (resInfo != null && !closing)
                    {
                        LSL_Wrapper.StreamInlet localInlet = new LSL_Wrapper.StreamInlet(resInfo);
                        // Published to the field so Close(true) can close it from another thread,
                        // while the worker keeps using its local copy.
                        inlet = localInlet;
                        string infostr = resInfo.as_xml();
                        string logStr = "";
                        string val = resInfo.name();
                        if (!string.IsNullOrEmpty(val))
                        {
                            logStr += " " + val;
                        }
                        val = resInfo.source_id();
                        if (!string.IsNullOrEmpty(val))
                        {
                            logStr += " " + val;
                        }
                        val = resInfo.uid();
                        if (!string.IsNullOrEmpty(val))
                        {
                            logStr += " " + val;
                        }
                        int nChans = resInfo.channel_count();
                        // Local clock reading at connection. Sample times are reported as offsets
                        // from it.
                        double startTime = LSL_Wrapper.local_clock();
                        DateTime dtStartTime = DateTime.UtcNow;
                        onEvent("Open stream...");
                        localInlet.open_stream(timeout);

                        double tc = 0;
                        if(lslListenerParams.TimeCorrection)
                        {
                            onEvent("Time correction....");
                            try
                            {
                                // Offset that maps remote timestamps onto the local clock. On
                                // timeout it stays 0 and samples are not corrected.
                                tc = localInlet.time_correction(timeout);
                            }
                            catch (TimeoutException)
                            {
                                onEvent("Time correction error...");
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                            onEvent("Time correction " + tc.ToString());
                        }
                            
                        int nSampl = lslListenerParams.SamplesNum;
                        // Reused for every chunk, with samples as rows and channels as columns, so
                        // one pull returns at most SamplesNum samples.
                        float[,] buffer = new float[nSampl, nChans];
                        double[] timestamps = new double[nSampl];

                        onEvent(logStr);
                        while (!closing)
                        {
                            // Returns how many rows were filled. This can be 0 when nothing
                            // arrives within the timeout, and the loop then checks closing again.
                            int cnt = localInlet.pull_chunk(buffer, timestamps, timeout);
                            for (int n = 0; n < cnt; n++)
                            {
                                // A new array for each sample, because the next pull overwrites
                                // the shared buffer and the handler may keep the array.
                                float[] smp = new float[nChans];
                                // Example: a timestamp of 1000.5, startTime of 1000.0 and tc of
                                // 0.02 give tm = 0.52 seconds.
                                double tm = timestamps[n] - startTime + tc;
                                for (int ch = 0; ch < nChans; ch++)
                                {
                                    smp[ch] = buffer[n, ch];
                                }
                                dataHandler?.Invoke(tm, smp);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are printed and thrown again, so the returned task ends in the
                    // faulted state.
                    Console.WriteLine(ex.ToString());
                    throw;
                }
                finally
                {
                    onEvent("Closed...");
                    Active = false;
                    // Atomic swap: whichever of this block and Close(true) runs first takes the
                    // inlet and closes it, and the other one sees null.
                    LSL_Wrapper.StreamInlet toClose = System.Threading.Interlocked.Exchange(ref inlet, null);
                    if (toClose != null)
                    {
                        toClose.close_stream();
                    }
                }
            };
            return new Task(task);
        }

        /// <summary>
        /// Tells the worker to stop at its next loop check. With forse set, it also takes and
        /// closes the inlet at once instead of waiting for the worker's finally block.
        /// </summary>
        public void Close(bool forse = false)
        {
            closing = true;
            if(forse)
            {
                LSL_Wrapper.StreamInlet toClose = System.Threading.Interlocked.Exchange(ref inlet, null);
                if(toClose != null)
                {
                    toClose.close_stream();
                }
            }
        }

    }
}
