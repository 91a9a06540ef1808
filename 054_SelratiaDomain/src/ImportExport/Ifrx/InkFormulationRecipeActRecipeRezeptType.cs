namespace Selratia.Domain.ImportExport.Ifrx;

/// <summary>
/// Recipe data: ink film thickness, predicted measurements, viscosity and the ingredients
/// (as basic materials and as components).
/// </summary>
[System.Serializable()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlType(AnonymousType=true)]
public class InkFormulationRecipeActRecipeRezeptType {
    public InkFormulationRecipeActRecipeRezeptTypeInkFilmThickness InkFilmThickness { get; set; }

    public InkFormulationRecipeActRecipeRezeptTypeCalculated Calculated { get; set; }

    public double Viscosity { get; set; }

    [System.Xml.Serialization.XmlArrayItemAttribute("BasicMaterial", IsNullable=false)]
    public InkFormulationRecipeActRecipeRezeptTypeBasicMaterial[] BasicMaterials { get; set; }

    [System.Xml.Serialization.XmlArrayItemAttribute("Component", IsNullable=false)]
    public InkFormulationRecipeActRecipeRezeptTypeComponent[] Components { get; set; }
}
