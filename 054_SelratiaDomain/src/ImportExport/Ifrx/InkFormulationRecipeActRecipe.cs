namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// The current recipe of an .ifrx recipe entry.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeActRecipe {
    public InkFormulationRecipeActRecipeRezeptType RezeptType { get; set; }
}
