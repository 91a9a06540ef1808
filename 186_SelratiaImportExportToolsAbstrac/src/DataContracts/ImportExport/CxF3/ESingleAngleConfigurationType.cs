using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/CxF3-core")]
    [System.Xml.Serialization.XmlRootAttribute("SingleAngleConfiguration", Namespace="http://colorexchangeformat.com/CxF3-core", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum ESingleAngleConfigurationType {
        Annular,
        Uniplanar,
        diffuse_illumination_8_degree_viewing,
    }
}
