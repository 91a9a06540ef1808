using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ComponentModel;



namespace Selratia.DataImport.QCJobExportService
{

    [DebuggerStepThrough()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [SerializableAttribute()]
    [DataContractAttribute(Name = "Response", Namespace = "http://schemas.datacontract.org/2004/07/QCJobExportService")]
    public class Response : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {

        [NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [OptionalFieldAttribute()]
        private string MessageField;

        [OptionalFieldAttribute()]
        private bool SuccessfulField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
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

        [DataMemberAttribute()]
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

        [DataMemberAttribute()]
        public bool Successful
        {
            get
            {
                return this.SuccessfulField;
            }
            set
            {
                if ((this.SuccessfulField.Equals(value) != true))
                {
                    this.SuccessfulField = value;
                    this.RaisePropertyChanged("Successful");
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

    [DebuggerStepThrough()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class QCJobExportServiceClient : ClientBase<IQCJobExportService>, IQCJobExportService
    {

        public QCJobExportServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public Response ExportQCJob(string xml, string clientId)
        {
            return base.Channel.ExportQCJob(xml, clientId);
        }

        public System.Threading.Tasks.Task<Response> ExportQCJobAsync(string xml, string clientId)
        {
            return base.Channel.ExportQCJobAsync(xml, clientId);
        }
    }
}
