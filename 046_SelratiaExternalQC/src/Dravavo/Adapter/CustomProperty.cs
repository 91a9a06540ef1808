using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace Selratia.ExternalQC.Dravavo.Adapter;

[GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
[DataContract(Name = "CustomProperty", Namespace = "http://dravavo.corp/it-fa-lp/colibri/colibridispatcher")]
public class CustomProperty
{
    [DataMember(Order = 0)]
    public string CustomPropertyName { get; set; }

    [DataMember(Order = 1)]
    public string CustomPropertyValue { get; set; }
}
