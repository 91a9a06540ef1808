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
public class sendResultResponse : INotifyPropertyChanged
{
    private string acknowledgementField;

    private string[] messageField;

    [XmlElement(Order = 0)]
    public string Acknowledgement
    {
        get => acknowledgementField;
        set
        {
            acknowledgementField = value;
            RaisePropertyChanged("Acknowledgement");
        }
    }

    [XmlElement("Message", Order = 1)]
    public string[] Message
    {
        get => messageField;
        set
        {
            messageField = value;
            RaisePropertyChanged("Message");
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
