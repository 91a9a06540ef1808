using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/CxF3-core")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum EIlluminantType {
        A,
        B,
        C,
        D50,
        D55,
        D60,
        D65,
        D75,
        E,
        F2,
        F3,
        F7,
        F9,
        F10,
        F11,
        F12,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("9300")]
        Item9300,
        TL84,
        TL83,
        UL30,
        UL35,
        UL50,
        Custom,
        DE5000,
        CWF,
    }
}
