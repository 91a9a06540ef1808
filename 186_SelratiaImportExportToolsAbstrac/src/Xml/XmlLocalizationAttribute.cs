namespace Selratia.ImportExportTools.Abstractions.Xml;

/// <summary>
/// Names the localization key whose text is the caption of a type or member in XML output.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
public sealed class XmlLocalizationAttribute : Attribute
{
    public string Name { get; set; } = string.Empty;
}
