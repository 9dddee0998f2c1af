using System.ServiceModel;


namespace Ralvidor.Media.Onvif
{
    /// <summary>
    /// Extension class that provides safe way to close any WCF channel
    /// </summary>
    public static class WcfExt
    {
        /// <summary>
        /// this method safely closes any WCF channel
        /// </summary>
        /// <param name="client">instance of WCF channel</param>
        public static void CloseEx(this IClientChannel client)
        {
            // A null channel is ignored, so callers can pass a proxy that was never created.
            if (client == null) return;

            try
            {
                if (client.State != CommunicationState.Faulted)
                    client.Close();
            }
            catch (System.Exception )
            {
            }
            finally
            {
                // Runs even when Close threw, so a channel left open or faulted is always aborted
                // rather than leaked.
                if (client.State != CommunicationState.Closed)
                    client.Abort();
            }
        }


    }
}
