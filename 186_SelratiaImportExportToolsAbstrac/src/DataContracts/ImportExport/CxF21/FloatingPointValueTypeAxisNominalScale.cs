using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF21
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum FloatingPointValueTypeAxisNominalScale {
        Scale_Linear,
        Scale_Log,
        Scale_Other,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://colorexchangeformat.com/v2")]
    public enum ProfileTypeDirection {
        Profile_Input,
        Profile_Output,
        Profile_Both,
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum SampleTargetTypeTarget {
        [System.Xml.Serialization.XmlEnumAttribute("Target_IT8.7/1")]
        Target_IT871,
        
        [System.Xml.Serialization.XmlEnumAttribute("Target_IT8.7/2")]
        Target_IT872,
        
        [System.Xml.Serialization.XmlEnumAttribute("Target_IT8.7/3")]
        Target_IT873,
        
        [System.Xml.Serialization.XmlEnumAttribute("Target_IT8.7/4")]
        Target_IT874,
        Target_ECI2002,
        Target_Custom,
    }
}
