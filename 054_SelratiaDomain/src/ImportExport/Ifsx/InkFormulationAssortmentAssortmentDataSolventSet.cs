/*
 * Maps a solvent set of an assortment's data onto its repeated Solvent child elements.
 */
namespace Selratia.Domain.ImportExport.Ifsx {

    /// <summary>
    /// A solvent set of an assortment: its solvents.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true)]
    public class InkFormulationAssortmentAssortmentDataSolventSet {
        /// <summary>
        /// There is no wrapper element, so each Solvent element directly under the set becomes one
        /// array entry.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Solvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InkFormulationAssortmentAssortmentDataSolventSetSolvent[] Solvent { get; set; }
    }
}
