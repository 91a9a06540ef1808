namespace Selratia.Domain.ImportExport.Ifrx;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class InkFormulation {
    
    private InkFormulationRecipe[] recipeField;
    
    private string applicationField;
    
    private double fileVersionField;
    
    private double versionField;
    
    [System.Xml.Serialization.XmlElementAttribute("Recipe")]
    public InkFormulationRecipe[] Recipe {
        get {
            return this.recipeField;
        }
        set {
            this.recipeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Application {
        get {
            return this.applicationField;
        }
        set {
            this.applicationField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double FileVersion {
        get {
            return this.fileVersionField;
        }
        set {
            this.fileVersionField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public double Version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
}
