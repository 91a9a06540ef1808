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
public class ResultType : INotifyPropertyChanged
{
    private string instrumentField;

    private DateTime acqTimeField;

    private string acqUserField;

    private string itemField;

    private ItemChoiceType itemElementNameField;

    private ResultValueType[] resultValueField;

    [XmlElement(Order = 0)]
    public string Instrument
    {
        get => instrumentField;
        set
        {
            instrumentField = value;
            RaisePropertyChanged("Instrument");
        }
    }

    [XmlElement(Order = 1)]
    public DateTime AcqTime
    {
        get => acqTimeField;
        set
        {
            acqTimeField = value;
            RaisePropertyChanged("AcqTime");
        }
    }

    [XmlElement(Order = 2)]
    public string AcqUser
    {
        get => acqUserField;
        set
        {
            acqUserField = value;
            RaisePropertyChanged("AcqUser");
        }
    }

    [XmlElement("Method", Order = 3)]
    [XmlElement("MethodID", Order = 3)]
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
    public ItemChoiceType ItemElementName
    {
        get => itemElementNameField;
        set
        {
            itemElementNameField = value;
            RaisePropertyChanged("ItemElementName");
        }
    }

    [XmlElement("ResultValue", Order = 4)]
    public ResultValueType[] ResultValue
    {
        get => resultValueField;
        set
        {
            resultValueField = value;
            RaisePropertyChanged("ResultValue");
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
