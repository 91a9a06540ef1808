namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// The measured ink mixture of an .ifrx recipe: over white (First) and over black (Second).
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeInkMixtureMeasured {
    public InkFormulationRecipeReferenceFirst First { get; set; }

    public InkFormulationRecipeReferenceFirst Second { get; set; }
}
