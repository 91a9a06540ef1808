namespace Selratia.Domain.ImportExport.Ifrx;

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class InkFormulationRecipe {
    
    private InkFormulationRecipeHeader headerField;
    
    private double totalInkQuantityField;
    
    private bool colorantElementRecipeField;
    
    private bool palletRecipeField;
    
    private string applicationField;
    
    private InkFormulationRecipeReference referenceField;
    
    private InkFormulationRecipeInkMixtureMeasured inkMixtureMeasuredField;
    
    private InkFormulationRecipeActRecipe actRecipeField;
    
    private InkFormulationRecipeEMailBlock eMailBlockField;
    
    private InkFormulationRecipeElement[] additionalSettingsField;
    
    private InkFormulationRecipeAssortment assortmentField;
    
    private InkFormulationRecipeSubstrate substrateField;
    
    public InkFormulationRecipeHeader Header {
        get {
            return this.headerField;
        }
        set {
            this.headerField = value;
        }
    }
    
    public double TotalInkQuantity {
        get {
            return this.totalInkQuantityField;
        }
        set {
            this.totalInkQuantityField = value;
        }
    }
    
    public bool ColorantElementRecipe {
        get {
            return this.colorantElementRecipeField;
        }
        set {
            this.colorantElementRecipeField = value;
        }
    }
    
    public bool PalletRecipe {
        get {
            return this.palletRecipeField;
        }
        set {
            this.palletRecipeField = value;
        }
    }
    
    public string Application {
        get {
            return this.applicationField;
        }
        set {
            this.applicationField = value;
        }
    }
    
    public InkFormulationRecipeReference Reference {
        get {
            return this.referenceField;
        }
        set {
            this.referenceField = value;
        }
    }
    
    public InkFormulationRecipeInkMixtureMeasured InkMixtureMeasured {
        get {
            return this.inkMixtureMeasuredField;
        }
        set {
            this.inkMixtureMeasuredField = value;
        }
    }
    
    public InkFormulationRecipeActRecipe ActRecipe {
        get {
            return this.actRecipeField;
        }
        set {
            this.actRecipeField = value;
        }
    }
    
    public InkFormulationRecipeEMailBlock EMailBlock {
        get {
            return this.eMailBlockField;
        }
        set {
            this.eMailBlockField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("Element", IsNullable=false)]
    public InkFormulationRecipeElement[] AdditionalSettings {
        get {
            return this.additionalSettingsField;
        }
        set {
            this.additionalSettingsField = value;
        }
    }
    
    public InkFormulationRecipeAssortment Assortment {
        get {
            return this.assortmentField;
        }
        set {
            this.assortmentField = value;
        }
    }
    
    public InkFormulationRecipeSubstrate Substrate {
        get {
            return this.substrateField;
        }
        set {
            this.substrateField = value;
        }
    }
}
