namespace Selratia.DataImport.PriroZa {
    using System.Xml.Serialization;
    using System;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class ProLeitRecipeImportData {
        
        private ProLeitRecipeImportDataRecipe[] recipeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Recipe")]
        public ProLeitRecipeImportDataRecipe[] Recipe {
            get {
                return this.recipeField;
            }
            set {
                this.recipeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ProLeitRecipeImportDataRecipe {
        
        private string formulaIDField;
        
        private string productField;
        
        private string collectionField;
        
        private string colour_NameField;
        
        private string baseField;
        
        private double amountBaseField;
        
        private string colour1Field;
        
        private double amount1Field;
        
        private string colour2Field;
        
        private double amount2Field;
        
        private string colour3Field;
        
        private double amount3Field;
        
        private string colour4Field;
        
        private double amount4Field;
        
        /// <remarks/>
        public string FormulaID {
            get {
                return this.formulaIDField;
            }
            set {
                this.formulaIDField = value;
            }
        }
        
        /// <remarks/>
        public string Product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        /// <remarks/>
        public string Collection {
            get {
                return this.collectionField;
            }
            set {
                this.collectionField = value;
            }
        }
        
        /// <remarks/>
        public string Colour_Name {
            get {
                return this.colour_NameField;
            }
            set {
                this.colour_NameField = value;
            }
        }
        
        /// <remarks/>
        public string Base {
            get {
                return this.baseField;
            }
            set {
                this.baseField = value;
            }
        }
        
        /// <remarks/>
        public double AmountBase {
            get {
                return this.amountBaseField;
            }
            set {
                this.amountBaseField = value;
            }
        }
        
        /// <remarks/>
        public string Colour1 {
            get {
                return this.colour1Field;
            }
            set {
                this.colour1Field = value;
            }
        }
        
        /// <remarks/>
        public double Amount1 {
            get {
                return this.amount1Field;
            }
            set {
                this.amount1Field = value;
            }
        }
        
        /// <remarks/>
        public string Colour2 {
            get {
                return this.colour2Field;
            }
            set {
                this.colour2Field = value;
            }
        }
        
        /// <remarks/>
        public double Amount2 {
            get {
                return this.amount2Field;
            }
            set {
                this.amount2Field = value;
            }
        }
        
        /// <remarks/>
        public string Colour3 {
            get {
                return this.colour3Field;
            }
            set {
                this.colour3Field = value;
            }
        }
        
        /// <remarks/>
        public double Amount3 {
            get {
                return this.amount3Field;
            }
            set {
                this.amount3Field = value;
            }
        }
        
        /// <remarks/>
        public string Colour4 {
            get {
                return this.colour4Field;
            }
            set {
                this.colour4Field = value;
            }
        }
        
        /// <remarks/>
        public double Amount4 {
            get {
                return this.amount4Field;
            }
            set {
                this.amount4Field = value;
            }
        }
    }
}
