using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Ralvidor.EEG9
{
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RalvidorSupport.Services", Name = "OperationResult")]
    [KnownType(typeof(ActivationResult))]
    [KnownType(typeof(OperationCode))]
    [KnownType(typeof(FeedbackMessage))]
    [KnownType(typeof(FeedbackType))]
    [KnownType(typeof(object[]))]
    public class OperationResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {

        [System.NonSerialized]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalField()]
        private Ralvidor.EEG9.OperationCode CodeField;

        [System.Runtime.Serialization.OptionalField()]
        private string MessageField;

        [System.Runtime.Serialization.OptionalField()]
        private object TagsField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Ralvidor.EEG9.OperationCode Code
        {
            get
            {
                return this.CodeField;
            }
            set
            {
                if ((this.CodeField.Equals(value) != true))
                {
                    this.CodeField = value;
                    this.RaisePropertyChanged("Code");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message
        {
            get
            {
                return this.MessageField;
            }
            set
            {
                if ((object.ReferenceEquals(this.MessageField, value) != true))
                {
                    this.MessageField = value;
                    this.RaisePropertyChanged("Message");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public object Tags
        {
            get
            {
                return this.TagsField;
            }
            set
            {
                if ((object.ReferenceEquals(this.TagsField, value) != true))
                {
                    this.TagsField = value;
                    this.RaisePropertyChanged("Tags");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RalvidorSupport.Services", Name = "ActivationResult")]
    public class ActivationResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {

        [System.NonSerialized]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalField()]
        private string ActivationCodeField;

        [System.Runtime.Serialization.OptionalField()]
        private OperationResult ResultField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActivationCode
        {
            get
            {
                return this.ActivationCodeField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ActivationCodeField, value) != true))
                {
                    this.ActivationCodeField = value;
                    this.RaisePropertyChanged("ActivationCode");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public OperationResult Result
        {
            get
            {
                return this.ResultField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ResultField, value) != true))
                {
                    this.ResultField = value;
                    this.RaisePropertyChanged("Result");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Message Contract for sending Feedback.
    /// </summary>
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RalvidorSupport.Services", Name = "FeedbackMessage")]
    public class FeedbackMessage : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {

        [System.NonSerialized]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalField()]
        private string DeviceInfoField;

        [System.Runtime.Serialization.OptionalField()]
        private string EmailField;

        [System.Runtime.Serialization.OptionalField()]
        private FeedbackType FeedbackTypeField;

        [System.Runtime.Serialization.OptionalField()]
        private string InstallationIDField;

        [System.Runtime.Serialization.OptionalField()]
        private string MessageField;

        [System.Runtime.Serialization.OptionalField()]
        private string NameField;

        [System.Runtime.Serialization.OptionalField()]
        private string ProgramInfoField;

        [System.Runtime.Serialization.OptionalField()]
        private string SystemInfoField;

        [System.Runtime.Serialization.OptionalField()]
        private bool RedirectToRedmineField;

        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceInfo
        {
            get
            {
                return this.DeviceInfoField;
            }
            set
            {
                if ((object.ReferenceEquals(this.DeviceInfoField, value) != true))
                {
                    this.DeviceInfoField = value;
                    this.RaisePropertyChanged("DeviceInfo");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Email
        {
            get
            {
                return this.EmailField;
            }
            set
            {
                if ((object.ReferenceEquals(this.EmailField, value) != true))
                {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FeedbackType FeedbackType
        {
            get
            {
                return this.FeedbackTypeField;
            }
            set
            {
                if ((this.FeedbackTypeField.Equals(value) != true))
                {
                    this.FeedbackTypeField = value;
                    this.RaisePropertyChanged("FeedbackType");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string InstallationID
        {
            get
            {
                return this.InstallationIDField;
            }
            set
            {
                if ((object.ReferenceEquals(this.InstallationIDField, value) != true))
                {
                    this.InstallationIDField = value;
                    this.RaisePropertyChanged("InstallationID");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message
        {
            get
            {
                return this.MessageField;
            }
            set
            {
                if ((object.ReferenceEquals(this.MessageField, value) != true))
                {
                    this.MessageField = value;
                    this.RaisePropertyChanged("Message");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.NameField, value) != true))
                {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProgramInfo
        {
            get
            {
                return this.ProgramInfoField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ProgramInfoField, value) != true))
                {
                    this.ProgramInfoField = value;
                    this.RaisePropertyChanged("ProgramInfo");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SystemInfo
        {
            get
            {
                return this.SystemInfoField;
            }
            set
            {
                if ((object.ReferenceEquals(this.SystemInfoField, value) != true))
                {
                    this.SystemInfoField = value;
                    this.RaisePropertyChanged("SystemInfo");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RedirectToRedmine
        {
            get
            {
                return this.RedirectToRedmineField;
            }
            set
            {
                if ((this.RedirectToRedmineField.Equals(value) != true))
                {
                    this.RedirectToRedmineField = value;
                    this.RaisePropertyChanged("RedirectToRedmine");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
