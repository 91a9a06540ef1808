using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF21
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum EFilterType {
        
        /// <remarks/>
        Filter_None,
        
        /// <remarks/>
        Filter_UVExcluded,
        
        /// <remarks/>
        Filter_UVD65,
        
        /// <remarks/>
        Filter_Partial,
        
        /// <remarks/>
        Filter_Custom,
    }
}
