using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
namespace Ralvidor.EEG9
{
    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class UpdateServiceClient : ClientBase<IUpdateService>, IUpdateService
    {
        public UpdateServiceClient()
        {
        }

        public UpdateServiceClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public UpdateServiceClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public UpdateServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public UpdateServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
        base(binding, remoteAddress)
        {
        }

        public FirmawareInfo GetActualFirmwareInfo(string firmwareType)
        {
            return base.Channel.GetActualFirmwareInfo(firmwareType);
        }

        public Stream GetFirmwareFile(FirmawareInfo info)
        {
            return base.Channel.GetFirmwareFile(info);
        }
    }
}
