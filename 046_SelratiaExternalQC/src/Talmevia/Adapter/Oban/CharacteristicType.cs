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
public class CharacteristicType : INotifyPropertyChanged
{
    private string iDField;

    private double lowerLimit1Field;

    private double upperLimit1Field;

    [XmlElement(Order = 0)]
    public string ID
    {
        get => iDField;
        set
        {
            iDField = value;
            RaisePropertyChanged("ID");
        }
    }

    [XmlElement(Order = 1)]
    public double LowerLimit1
    {
        get => lowerLimit1Field;
        set
        {
            lowerLimit1Field = value;
            RaisePropertyChanged("LowerLimit1");
        }
    }

    [XmlElement(Order = 2)]
    public double UpperLimit1
    {
        get => upperLimit1Field;
        set
        {
            upperLimit1Field = value;
            RaisePropertyChanged("UpperLimit1");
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
