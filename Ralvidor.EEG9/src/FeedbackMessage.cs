#region Using Directives

using System;
using System.CodeDom.Compiler;
using System.Security.Permissions;
using System.Windows.Forms;
using System.IO;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32.SafeHandles;

using Elegant.Ui;

using Ralvidor.Essentials;
using System.ServiceModel;
using System.Xml.Serialization;
#endregion

namespace Ralvidor.EEG9
{
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "FeedbackType", Namespace = "http://schemas.datacontract.org/2004/07/RalvidorSupport.Services")]
    public enum FeedbackType
    {
        [EnumMember]
        Message,
        [EnumMember]
        Error,
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "OperationCode", Namespace = "http://schemas.datacontract.org/2004/07/RalvidorSupport.Services")]
    public enum OperationCode
    {
        [EnumMember]
        OK = 0,
        [EnumMember]
        RepeatedActivation = 1,
        [EnumMember]
        LicenseCodeNotFound = 2,
        [EnumMember]
        LicenseCodeBlocked = 4,
        [EnumMember]
        ActivationsLimitExceeded = 8,
        [EnumMember]
        RegistrationError = 16,
        [EnumMember]
        FeedbackError = 32,
        [EnumMember]
        ServiceNotConfigured = 512,
        [EnumMember]
        UnknownError = 1024,
    }

    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "RalvidorSupport.IUpdateService")]
    public interface IUpdateService
    {
        [OperationContract(Action = "http://tempuri.org/IUpdateService/GetActualFirmwareInfo", ReplyAction = "http://tempuri.org/IUpdateService/GetActualFirmwareInfoResponse")]
        [FaultContract(typeof(OperationFault), Action = "http://tempuri.org/IUpdateService/GetActualFirmwareInfoOperationFaultFault", Name = "OperationFault", Namespace = "http://schemas.datacontract.org/2004/07/RalvidorSupport.Services")]
        FirmawareInfo GetActualFirmwareInfo(string firmwareType);

        [OperationContract(Action = "http://tempuri.org/IUpdateService/GetFirmwareFile", ReplyAction = "http://tempuri.org/IUpdateService/GetFirmwareFileResponse")]
        [FaultContract(typeof(OperationFault), Action = "http://tempuri.org/IUpdateService/GetFirmwareFileOperationFaultFault", Name = "OperationFault", Namespace = "http://schemas.datacontract.org/2004/07/RalvidorSupport.Services")]
        Stream GetFirmwareFile(FirmawareInfo info);
    }

    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "RalvidorSupport.IUserSupportService")]
    public interface IUserSupportService
    {
        [OperationContract(Action = "http://tempuri.org/IUserSupportService/Activate", ReplyAction = "http://tempuri.org/IUserSupportService/ActivateResponse")]
        ActivationResult Activate(string code, string installation);

        [OperationContract(Action = "http://tempuri.org/IUserSupportService/Register", ReplyAction = "http://tempuri.org/IUserSupportService/RegisterResponse")]
        [ServiceKnownType(typeof(ActivationResult))]
        [ServiceKnownType(typeof(OperationResult))]
        [ServiceKnownType(typeof(OperationCode))]
        [ServiceKnownType(typeof(FeedbackMessage))]
        [ServiceKnownType(typeof(FeedbackType))]
        [ServiceKnownType(typeof(object[]))]
        OperationResult Register(string installationID, string name, string email, object[] pars);

        [OperationContract(Action = "http://tempuri.org/IUserSupportService/Feedback", ReplyAction = "http://tempuri.org/IUserSupportService/FeedbackResponse")]
        OperationResult Feedback(FeedbackMessage message);

        [OperationContract(Action = "http://tempuri.org/IUserSupportService/SendMessage", ReplyAction = "http://tempuri.org/IUserSupportService/SendMessageResponse")]
        string SendMessage(string subj, string descr);

        [OperationContract(Action = "http://tempuri.org/IUserSupportService/GetUrl", ReplyAction = "http://tempuri.org/IUserSupportService/GetUrlResponse")]
        string GetUrl();
    }
}
