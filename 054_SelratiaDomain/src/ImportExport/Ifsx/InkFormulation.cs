namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// Root element of an ink formulation exchange (.ifsx) document: the colorant set assortments
    /// it carries.
    /// </summary>
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    public class InkFormulation {

        private InkFormulationAssortment[] assortmentField;

        [System.Xml.Serialization.XmlElementAttribute("Assortment", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortment[] Assortment {
            get {
                return this.assortmentField;
            }
            set {
                this.assortmentField = value;
            }
        }
    }
}
