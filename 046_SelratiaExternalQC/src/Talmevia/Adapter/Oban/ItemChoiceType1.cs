using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Selratia.ExternalQC.Talmevia.Adapter.Oban;

[GeneratedCode("System.Xml", "4.0.30319.1")]
[Serializable]
[XmlType(Namespace = "http://www.icd.eu/labsqws/", IncludeInSchema = false)]
public enum ItemChoiceType1
{
    ID,
    Name,
    Unit,
    Value
}
