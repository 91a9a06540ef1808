namespace Selratia.Domain.ImportExport.Ifrx;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class InkFormulationRecipeHeader {
    
    private string nameField;
    
    private string infoField;
    
    private string dateField;
    
    private System.DateTime timeField;
    
    private string ownerField;
    
    private string ownerGroupField;
    
    public string Name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
    
    public string Info {
        get {
            return this.infoField;
        }
        set {
            this.infoField = value;
        }
    }
    
    public string Date {
        get {
            return this.dateField;
        }
        set {
            this.dateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
    public System.DateTime Time {
        get {
            return this.timeField;
        }
        set {
            this.timeField = value;
        }
    }
    
    public string Owner {
        get {
            return this.ownerField;
        }
        set {
            this.ownerField = value;
        }
    }
    
    public string OwnerGroup {
        get {
            return this.ownerGroupField;
        }
        set {
            this.ownerGroupField = value;
        }
    }
}
