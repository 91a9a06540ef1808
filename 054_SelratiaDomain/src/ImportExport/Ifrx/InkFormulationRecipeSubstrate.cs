namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// The substrate of an .ifrx recipe: header and the plain paper measurement.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeSubstrate {
    public InkFormulationRecipeHeader Header { get; set; }

    public InkFormulationRecipeSubstratePlainPaper PlainPaper { get; set; }
}
