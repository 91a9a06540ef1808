using System;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.QualityControl
{
    /// <summary>
    /// Quality control resource of a CxF3 document (a custom resource in the CxF3 quality control
    /// namespace): per standard object its sample objects and tolerance sets.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = QualityControl.XmlNamespace)]
    [XmlRoot("QualityControl", Namespace = QualityControl.XmlNamespace, IsNullable = false)]
    public class QualityControl
    {
        public const string XmlNamespace = "http://colorexchangeformat.com/CxF3-qualitycontrol";

        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("QCSet")]
        public QCSet[] QCSet { get; set; }
    }

    /// <summary>
    /// One standard (StandardRef, the Id of a CxF3 object) with the objects measured against it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = QualityControl.XmlNamespace)]
    public class QCSet
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string StandardRef { get; set; }

        [XmlArray("SampleSet")]
        [XmlArrayItem("Obj", IsNullable = false)]
        public Obj[] SampleSet { get; set; }

        [XmlElement("ToleranceSet")]
        public ToleranceSet[] ToleranceSet { get; set; }
    }

    /// <summary>
    /// Reference to a CxF3 object by its Id.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = QualityControl.XmlNamespace)]
    public class Obj
    {
        [XmlAttribute]
        public string Id { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = QualityControl.XmlNamespace)]
    public class ToleranceSet
    {
        [XmlAttribute]
        public string Name { get; set; }

        public CIELabTolerances CIELabTolerances { get; set; }
    }

    /// <summary>
    /// CIELab tolerances; a missing element is a tolerance that is not set.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = QualityControl.XmlNamespace)]
    public class CIELabTolerances
    {
        public RangeToleranceType dLTol { get; set; }
        public RangeToleranceType dATol { get; set; }
        public RangeToleranceType dBTol { get; set; }
        public RangeToleranceType dCTol { get; set; }
        public RangeToleranceType dHTol { get; set; }
        public SingleDEToleranceType dETol { get; set; }
        public SingleDEToleranceType dEcmcTol { get; set; }
        public SingleDEToleranceType dE94Tol { get; set; }
        public SingleDEToleranceType dE2000Tol { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = QualityControl.XmlNamespace)]
    public class RangeToleranceType
    {
        [XmlAttribute]
        public double min { get; set; }

        [XmlAttribute]
        public double max { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = QualityControl.XmlNamespace)]
    public class SingleDEToleranceType
    {
        [XmlAttribute]
        public double Value { get; set; }
    }
}
