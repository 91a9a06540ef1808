namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// One viscosity calibration point of a colorant: viscosity, solvent share and viscosity parameter as text.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public class ColorantViscosityParametersViscosityParameter {
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Viscosity { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SolventPercentage { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ViscoParameter { get; set; }
    }
}
