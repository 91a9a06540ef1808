namespace Selratia.ExternalQC.Talmevia.Adapter {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.icd.eu/labsqws/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    public class ReadResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string acknowledgementField;

        private DataSetType[] labsqTableField;

        private int[] communicationNoField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Acknowledgement {
            get {
                return this.acknowledgementField;
            }
            set {
                this.acknowledgementField = value;
                this.RaisePropertyChanged("Acknowledgement");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DataSet", typeof(DataSetType), IsNullable=false)]
        public DataSetType[] LabsqTable {
            get {
                return this.labsqTableField;
            }
            set {
                this.labsqTableField = value;
                this.RaisePropertyChanged("LabsqTable");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CommunicationNo", Order=2)]
        public int[] CommunicationNo {
            get {
                return this.communicationNoField;
            }
            set {
                this.communicationNoField = value;
                this.RaisePropertyChanged("CommunicationNo");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
