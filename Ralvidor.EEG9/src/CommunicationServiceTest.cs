/*
 * Implements ICommunicationService as one shared object served over a local named pipe, writing
 * each incoming call to the console. Start creates and opens the ServiceHost once, and Stop closes
 * it; the host field is the only state shared between them. Both upload operations drain their
 * incoming stream through ReadStream and report only how many bytes arrived.
 */
using Ralvidor;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using System;
using System.ServiceModel;
using Nostrum.XDynamicModule;
using System.IO;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// InstanceContextMode.Single routes every call to the one object that Start passes to the
    /// host, and ConcurrencyMode.Multiple lets those calls overlap on it.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = true)]
    class CommunicationServiceTest : ICommunicationService
    {
        /// <summary>
        /// Null whenever the service is not running; Start and Stop test it, so a repeated Start or
        /// Stop does nothing.
        /// </summary>
        ServiceHost host;

        #region ICommunicationService members 

        void ICommunicationService.SendTextMessage(Guid context, string message, object[] param)
        {
            System.Console.WriteLine("SendTextMessage: {0} ", context);
        }

        void ICommunicationService.SendData(Guid context, string contentType, byte[] data)
        {
            System.Console.WriteLine("SendData: {0} ", context);
        }

        void ICommunicationService.UploadContent(UploadStreamMessage content)
        {
            System.Console.WriteLine("UploadContent: {0}", content.Context);
            ReadStream(content.DataStream);
        }

        void ICommunicationService.UploadData(DataInfo request)
        {
            System.Console.WriteLine("UploadData: {0} {1} {2}", request.Context, request.FileName, request.Length);
            ReadStream(request.ByteStream);
        }

        /// <summary>
        /// Reads in chunks of up to 1024 bytes until Read returns 0 and sums the counts, for
        /// example reads of 1024, 1024, 452 and then 0 for a 2500-byte upload give 2500. The bytes
        /// themselves are discarded.
        /// </summary>
        void ReadStream(Stream stream)
        {
            BinaryReader br = new BinaryReader(stream);
            byte[] buffer = new byte[1024];

            int nRead = 0;
            long nTotalSize = 0;
            do
            {
                nRead = br.Read(buffer, 0, buffer.Length);
                nTotalSize += nRead;
            } while (nRead > 0);

            System.Console.WriteLine("total read " + nTotalSize);

        }

        #endregion


        public void Start()
        {
            if (host == null)
            {
                try
                {
                    Uri baseAddress = new Uri("net.pipe://localhost/Communication/Pipe");

                    host = new ServiceHost(this, baseAddress);
                    // The request is streamed and the message and array limits are raised to their
                    // maxima, so large uploads to UploadContent and UploadData are not rejected by
                    // the binding's default quotas.
                    NetNamedPipeBinding binding = new NetNamedPipeBinding { ReaderQuotas = { MaxArrayLength = Int32.MaxValue }, MaxReceivedMessageSize = Int64.MaxValue, TransferMode = TransferMode.StreamedRequest, SendTimeout = TimeSpan.MaxValue };

                    host.AddServiceEndpoint(typeof(ICommunicationService), binding, baseAddress);
                    host.Open();

                }
                catch
                {
                    // Clearing the field lets a later Start try again from scratch, and rethrowing
                    // passes the failure to the caller.
                    host = null;
                    throw;
                }
            }
        }
        public void Stop()
        {
            if (host != null)
            {
                host.Close();
                host = null;
            }
        }
    }
}
