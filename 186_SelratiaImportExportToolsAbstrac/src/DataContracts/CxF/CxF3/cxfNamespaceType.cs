/*
 * Defines the prefix and namespace URI pairs used in CxF3 XML and groups them into arrays for
 * documents with or without spot ink characterisation data.
 */
namespace Selratia.ImportExportTools.Abstractions.DataContracts.CxF.CxF3;

public class CxfNamespaceType
{
    /// <summary>
    /// The constructor is private, so the three static fields below are the only instances.
    /// </summary>
    private CxfNamespaceType(string prefix, string ns)
    {
        Prefix = prefix;
        Namespace = ns;
    }
    
    public string Prefix { get; }
    public string Namespace { get; }

    public static readonly CxfNamespaceType Cxf3Core = new("cc", "http://colorexchangeformat.com/CxF3-core");
    public static readonly CxfNamespaceType CxF3SpotInkCharacterisation = new("sic", "http://colorexchangeformat.com/CxF3-SpotInkCharacterisation");
    public static readonly CxfNamespaceType XmlSchemaInstance = new("xsi", "http://www.w3.org/2001/XMLSchema-instance");

    /// <summary>
    /// Each call builds a new array around the shared instances.
    /// </summary>
    public static CxfNamespaceType[] GetCxf3WithoutSpotInk() => [Cxf3Core, XmlSchemaInstance];
    public static CxfNamespaceType[] GetCxf3WithSpotInk() => [Cxf3Core, CxF3SpotInkCharacterisation, XmlSchemaInstance];
} 
