using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/CxF3-core")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum ETargetType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IT8.7/1")]
        IT871,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IT8.7/2")]
        IT872,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IT8.7/3")]
        IT873,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("IT8.7/4")]
        IT874,
        
        /// <remarks/>
        ECI2002,
        
        /// <remarks/>
        Other,
    }
}
