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
public class WorklistType : INotifyPropertyChanged
{
    private string instrumentField;

    private string instrumentGroupField;

    private string instrumentStatusField;

    private string orderIDField;

    private int sampleNoField;

    private string methodIDField;

    private int replicationNoField;

    private int itemNoField;

    private string statusField;

    private string sampleTypeField;

    private string methodField;

    private string methodValidField;

    private InfoType[] infoField;

    private CharacteristicType[] characteristicField;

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
    public string InstrumentGroup
    {
        get => instrumentGroupField;
        set
        {
            instrumentGroupField = value;
            RaisePropertyChanged("InstrumentGroup");
        }
    }

    [XmlElement(Order = 2)]
    public string InstrumentStatus
    {
        get => instrumentStatusField;
        set
        {
            instrumentStatusField = value;
            RaisePropertyChanged("InstrumentStatus");
        }
    }

    [XmlElement(Order = 3)]
    public string OrderID
    {
        get => orderIDField;
        set
        {
            orderIDField = value;
            RaisePropertyChanged("OrderID");
        }
    }

    [XmlElement(Order = 4)]
    public int SampleNo
    {
        get => sampleNoField;
        set
        {
            sampleNoField = value;
            RaisePropertyChanged("SampleNo");
        }
    }

    [XmlElement(Order = 5)]
    public string MethodID
    {
        get => methodIDField;
        set
        {
            methodIDField = value;
            RaisePropertyChanged("MethodID");
        }
    }

    [XmlElement(Order = 6)]
    public int ReplicationNo
    {
        get => replicationNoField;
        set
        {
            replicationNoField = value;
            RaisePropertyChanged("ReplicationNo");
        }
    }

    [XmlElement(Order = 7)]
    public int ItemNo
    {
        get => itemNoField;
        set
        {
            itemNoField = value;
            RaisePropertyChanged("ItemNo");
        }
    }

    [XmlElement(Order = 8)]
    public string Status
    {
        get => statusField;
        set
        {
            statusField = value;
            RaisePropertyChanged("Status");
        }
    }

    [XmlElement(Order = 9)]
    public string SampleType
    {
        get => sampleTypeField;
        set
        {
            sampleTypeField = value;
            RaisePropertyChanged("SampleType");
        }
    }

    [XmlElement(Order = 10)]
    public string Method
    {
        get => methodField;
        set
        {
            methodField = value;
            RaisePropertyChanged("Method");
        }
    }

    [XmlElement(Order = 11)]
    public string MethodValid
    {
        get => methodValidField;
        set
        {
            methodValidField = value;
            RaisePropertyChanged("MethodValid");
        }
    }

    [XmlElement("Info", Order = 12)]
    public InfoType[] Info
    {
        get => infoField;
        set
        {
            infoField = value;
            RaisePropertyChanged("Info");
        }
    }

    [XmlElement("Characteristic", Order = 13)]
    public CharacteristicType[] Characteristic
    {
        get => characteristicField;
        set
        {
            characteristicField = value;
            RaisePropertyChanged("Characteristic");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
        var propertyChanged = PropertyChanged;
        propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
