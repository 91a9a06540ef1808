using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace Selratia.ExternalQC.Dravavo.Adapter;

[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
[DataContract(Name = "Pruefauftrag", Namespace = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher")]
public class Pruefauftrag
{
    [DataMember(Order = 0)]
    public string DocumentKey { get; set; }

    [DataMember(Order = 1)]
    public string AuftragName { get; set; }

    [DataMember(Order = 2)]
    public string AuftragFolder { get; set; }

    [DataMember(Order = 3)]
    public string Beschreibung { get; set; }

    [DataMember(Order = 4)]
    public string TemplateBlob { get; set; }

    [DataMember(Order = 5)]
    public string StandardGuid { get; set; }

    [DataMember(Order = 6)]
    public CustomProperty[] CustomProperties { get; set; }

    [DataMember(Order = 7)]
    public Messgroesse[] Messgroessen { get; set; }
}
