using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF21
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum EToleranceParameterType {
        
        /// <remarks/>
        Param_L,
        
        /// <remarks/>
        Param_a,
        
        /// <remarks/>
        Param_b,
        
        /// <remarks/>
        Param_C,
        
        /// <remarks/>
        Param_H,
        
        /// <remarks/>
        Param_KL,
        
        /// <remarks/>
        Param_KC,
        
        /// <remarks/>
        Param_KH,
        
        /// <remarks/>
        Param_delta,
        
        /// <remarks/>
        Param_kCH,
        
        /// <remarks/>
        Param_kE,
        
        /// <remarks/>
        Param_CF,
        
        /// <remarks/>
        Param_WaveLength,
        
        /// <remarks/>
        Param_Q,
        
        /// <remarks/>
        Param_P,
        
        /// <remarks/>
        Param_Whiteness,
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/v2")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum EToleranceType {
        
        /// <remarks/>
        Brightness,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("DE*")]
        DE,
        
        /// <remarks/>
        DE00,
        
        /// <remarks/>
        DE94,
        
        /// <remarks/>
        DE99,
        
        /// <remarks/>
        DEcmc,
        
        /// <remarks/>
        Defmc2,
        
        /// <remarks/>
        DIN6172,
        
        /// <remarks/>
        HunterDE,
        
        /// <remarks/>
        SelreRel,
        
        /// <remarks/>
        SelreRelPlusMinus,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("L*C*H*")]
        LCH,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("L*a*b*")]
        Lab,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("L*a*b*PlusMinus")]
        LabPlusMinus,
        
        /// <remarks/>
        MetamerismIndex,
        
        /// <remarks/>
        StatusDensity,
        
        /// <remarks/>
        Strength,
        
        /// <remarks/>
        Whiteness,
        
        /// <remarks/>
        Yellowness,
        
        /// <remarks/>
        ddna,
        
        /// <remarks/>
        df,
        
        /// <remarks/>
        DEDIN6175,
    }
}
