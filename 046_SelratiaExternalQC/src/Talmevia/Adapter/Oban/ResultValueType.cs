using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ExternalQC.Talmevia.Adapter.Oban;

[GeneratedCode("System.Xml", "4.0.30319.1")]
[Serializable]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.icd.eu/labsqws/")]
public class ResultValueType : INotifyPropertyChanged
{
    private string itemField;

    private ItemChoiceType1 itemElementNameField;

    [XmlElement("ID", Order = 0)]
    [XmlElement("Name", Order = 0)]
    [XmlElement("Unit", Order = 0)]
    [XmlElement("Value", Order = 0)]
    [XmlChoiceIdentifier("ItemElementName")]
    public string Item
    {
        get => itemField;
        set
        {
            itemField = value;
            RaisePropertyChanged("Item");
        }
    }

    [XmlIgnore]
    public ItemChoiceType1 ItemElementName
    {
        get => itemElementNameField;
        set
        {
            itemElementNameField = value;
            RaisePropertyChanged("ItemElementName");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
        PropertyChangedEventHandler propertyChanged = PropertyChanged;
        if (propertyChanged != null)
        {
            propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
