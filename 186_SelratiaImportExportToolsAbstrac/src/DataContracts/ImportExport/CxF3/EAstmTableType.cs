using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://colorexchangeformat.com/CxF3-core")]
    [System.Xml.Serialization.XmlRootAttribute("Method", Namespace="http://colorexchangeformat.com/CxF3-core", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    public enum EAstmTableType {
        E308_Table5,
        E308_Table6,
        E308_1nm,
        unknown,
        A,
        E,
    }
}
