using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/CxF3-SpotInkCharacterisation")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum BackgroundType {
        
        /// <remarks/>
        Substrate,
        
        /// <remarks/>
        Process_Black,
        
        /// <remarks/>
        Other,
        /// <remarks/>
        FullTone,
        /// <remarks/>
        Tint,
        White,
        Unspecified,
    }
}
