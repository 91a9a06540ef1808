namespace Selratia.ExternalQC.Talmevia.Adapter {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.icd.eu/labsqws/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    public class ReadRequest : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ConnectionType connectionField;

        private string targetField;

        private int startWithField;

        private bool startWithFieldSpecified;

        private int numberField;

        private bool numberFieldSpecified;

        private string statusField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ConnectionType Connection {
            get {
                return this.connectionField;
            }
            set {
                this.connectionField = value;
                this.RaisePropertyChanged("Connection");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Target {
            get {
                return this.targetField;
            }
            set {
                this.targetField = value;
                this.RaisePropertyChanged("Target");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int StartWith {
            get {
                return this.startWithField;
            }
            set {
                this.startWithField = value;
                this.RaisePropertyChanged("StartWith");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartWithSpecified {
            get {
                return this.startWithFieldSpecified;
            }
            set {
                this.startWithFieldSpecified = value;
                this.RaisePropertyChanged("StartWithSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
                this.RaisePropertyChanged("Number");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberSpecified {
            get {
                return this.numberFieldSpecified;
            }
            set {
                this.numberFieldSpecified = value;
                this.RaisePropertyChanged("NumberSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("Status");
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
