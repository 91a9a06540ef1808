using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF21
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum EIlluminantType
    {
        
        /// <remarks/>
        Illuminant_A,
        
        /// <remarks/>
        Illuminant_B,
        
        /// <remarks/>
        Illuminant_C,
        
        /// <remarks/>
        Illuminant_D50,
        
        /// <remarks/>
        Illuminant_D55,
        
        /// <remarks/>
        Illuminant_D65,
        
        /// <remarks/>
        Illuminant_D75,
        
        /// <remarks/>
        Illuminant_E,
        
        /// <remarks/>
        Illuminant_F2,
        
        /// <remarks/>
        Illuminant_F3,
        
        /// <remarks/>
        Illuminant_F7,
        
        /// <remarks/>
        Illuminant_F11,
        
        /// <remarks/>
        Illuminant_F12,
        
        /// <remarks/>
        Illuminant_9300,
        
        /// <remarks/>
        Illuminant_Custom,
    }
}
