namespace Selratia.ExternalQC.Talmevia.Adapter.Oban {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.icd.eu/labsqws/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    public class queryWorklistRequest : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ConnectionType connectionField;

        private string interfaceField;

        private string instrumentField;

        private string instrumentGroupField;

        private string methodField;

        private string allSamplesAvailableField;

        private string includeInformationField;

        private string includeCharacteristicsField;

        private string minStatusField;

        private string maxStatusField;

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
        public string Interface {
            get {
                return this.interfaceField;
            }
            set {
                this.interfaceField = value;
                this.RaisePropertyChanged("Interface");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Instrument {
            get {
                return this.instrumentField;
            }
            set {
                this.instrumentField = value;
                this.RaisePropertyChanged("Instrument");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string InstrumentGroup {
            get {
                return this.instrumentGroupField;
            }
            set {
                this.instrumentGroupField = value;
                this.RaisePropertyChanged("InstrumentGroup");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Method {
            get {
                return this.methodField;
            }
            set {
                this.methodField = value;
                this.RaisePropertyChanged("Method");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string AllSamplesAvailable {
            get {
                return this.allSamplesAvailableField;
            }
            set {
                this.allSamplesAvailableField = value;
                this.RaisePropertyChanged("AllSamplesAvailable");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string IncludeInformation {
            get {
                return this.includeInformationField;
            }
            set {
                this.includeInformationField = value;
                this.RaisePropertyChanged("IncludeInformation");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string IncludeCharacteristics {
            get {
                return this.includeCharacteristicsField;
            }
            set {
                this.includeCharacteristicsField = value;
                this.RaisePropertyChanged("IncludeCharacteristics");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string MinStatus {
            get {
                return this.minStatusField;
            }
            set {
                this.minStatusField = value;
                this.RaisePropertyChanged("MinStatus");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string MaxStatus {
            get {
                return this.maxStatusField;
            }
            set {
                this.maxStatusField = value;
                this.RaisePropertyChanged("MaxStatus");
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
