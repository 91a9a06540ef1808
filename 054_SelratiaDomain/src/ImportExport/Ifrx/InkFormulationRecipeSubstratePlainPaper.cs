namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// Plain paper of a recipe substrate: its first measurement.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeSubstratePlainPaper {
    public InkFormulationRecipeSubstratePlainPaperFirst First { get; set; }
}
