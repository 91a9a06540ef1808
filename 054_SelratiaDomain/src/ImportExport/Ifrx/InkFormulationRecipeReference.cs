namespace Selratia.Domain.ImportExport.Ifrx;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class InkFormulationRecipeReference {
    
    private InkFormulationRecipeReferenceFirst firstField;
    
    public InkFormulationRecipeReferenceFirst First {
        get {
            return this.firstField;
        }
        set {
            this.firstField = value;
        }
    }
}
