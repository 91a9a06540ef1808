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
public class ResultType : INotifyPropertyChanged
{
    private string instrumentField;

    private DateTime acqTimeField;

    private string acqUserField;

    private string sampleIDField;

    private int itemNoField;

    private bool itemNoSpecifiedField;

    private string methodField;

    private string methodIDField;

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

    [XmlElement(Order = 3)]
    public string SampleID
    {
        get => sampleIDField;
        set
        {
            sampleIDField = value;
            RaisePropertyChanged("SampleID");
        }
    }

    [XmlElement(Order = 4)]
    public int ItemNo
    {
        get => itemNoField;
        set
        {
            itemNoField = value;
            RaisePropertyChanged("ItemNo");
        }
    }

    [XmlIgnore]
    public bool ItemNoSpecified
    {
        get => itemNoSpecifiedField;
        set
        {
            itemNoSpecifiedField = value;
            RaisePropertyChanged("ItemNoSpecified");
        }
    }

    [XmlElement(Order = 5)]
    public string Method
    {
        get => methodField;
        set
        {
            methodField = value;
            RaisePropertyChanged("Method");
        }
    }

    [XmlElement(Order = 6)]
    public string MethodID
    {
        get => methodIDField;
        set
        {
            methodIDField = value;
            RaisePropertyChanged("MethodID");
        }
    }

    [XmlElement("ResultValue", Order = 7)]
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
