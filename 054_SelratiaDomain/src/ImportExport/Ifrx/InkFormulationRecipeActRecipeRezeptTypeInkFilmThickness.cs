namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// Ink film thickness of a recipe: absolute and relative.
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeActRecipeRezeptTypeInkFilmThickness {
    public double Absolute { get; set; }

    public double Relative { get; set; }
}
