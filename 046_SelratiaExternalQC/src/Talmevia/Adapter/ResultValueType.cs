using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ExternalQC.Talmevia.Adapter;

[GeneratedCode("System.Xml", "4.0.30319.1")]
[Serializable]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://www.icd.eu/labsqws/")]
public class ResultValueType : INotifyPropertyChanged
{
    private string nameField;

    private string valueField;

    [XmlElement(Order = 0)]
    public string Name
    {
        get => nameField;
        set
        {
            nameField = value;
            RaisePropertyChanged("Name");
        }
    }

    [XmlElement(Order = 1)]
    public string Value
    {
        get => valueField;
        set
        {
            valueField = value;
            RaisePropertyChanged("Value");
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
