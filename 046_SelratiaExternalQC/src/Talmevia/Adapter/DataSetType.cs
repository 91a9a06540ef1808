namespace Selratia.ExternalQC.Talmevia.Adapter {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.icd.eu/labsqws/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.SerializableAttribute()]
    public class DataSetType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string tableField;

        private string actionField;

        private ColumnType[] keyField;

        private ColumnType[] infoField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Table {
            get {
                return this.tableField;
            }
            set {
                this.tableField = value;
                this.RaisePropertyChanged("Table");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
                this.RaisePropertyChanged("Action");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Key", Order=2)]
        public ColumnType[] Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
                this.RaisePropertyChanged("Key");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Info", Order=3)]
        public ColumnType[] Info {
            get {
                return this.infoField;
            }
            set {
                this.infoField = value;
                this.RaisePropertyChanged("Info");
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
