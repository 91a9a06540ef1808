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
public class queryWorklistResponse : INotifyPropertyChanged
{
    private string acknowledgementField;

    private WorklistType[] worklistField;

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

    [XmlElement("Worklist", Order = 1)]
    public WorklistType[] Worklist
    {
        get => worklistField;
        set
        {
            worklistField = value;
            RaisePropertyChanged("Worklist");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
        var propertyChanged = PropertyChanged;
        propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
