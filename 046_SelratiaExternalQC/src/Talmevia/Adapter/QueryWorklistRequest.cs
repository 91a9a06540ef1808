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
public class QueryWorklistRequest : INotifyPropertyChanged
{
    private ConnectionType connectionField;

    private string interfaceField;

    private string instrumentField;

    private string instrumentGroupField;

    private string methodField;

    private string allSamplesAvailableField;

    private string includeInformationField;

    private string includeCharacteristicsField;

    [XmlElement(Order = 0)]
    public ConnectionType Connection
    {
        get => connectionField;
        set
        {
            connectionField = value;
            RaisePropertyChanged("Connection");
        }
    }

    [XmlElement(Order = 1)]
    public string Interface
    {
        get => interfaceField;
        set
        {
            interfaceField = value;
            RaisePropertyChanged("Interface");
        }
    }

    [XmlElement(Order = 2)]
    public string Instrument
    {
        get => instrumentField;
        set
        {
            instrumentField = value;
            RaisePropertyChanged("Instrument");
        }
    }

    [XmlElement(Order = 3)]
    public string InstrumentGroup
    {
        get => instrumentGroupField;
        set
        {
            instrumentGroupField = value;
            RaisePropertyChanged("InstrumentGroup");
        }
    }

    [XmlElement(Order = 4)]
    public string Method
    {
        get => methodField;
        set
        {
            methodField = value;
            RaisePropertyChanged("Method");
        }
    }

    [XmlElement(Order = 5)]
    public string AllSamplesAvailable
    {
        get => allSamplesAvailableField;
        set
        {
            allSamplesAvailableField = value;
            RaisePropertyChanged("AllSamplesAvailable");
        }
    }

    [XmlElement(Order = 6)]
    public string IncludeInformation
    {
        get => includeInformationField;
        set
        {
            includeInformationField = value;
            RaisePropertyChanged("IncludeInformation");
        }
    }

    [XmlElement(Order = 7)]
    public string IncludeCharacteristics
    {
        get => includeCharacteristicsField;
        set
        {
            includeCharacteristicsField = value;
            RaisePropertyChanged("IncludeCharacteristics");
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
