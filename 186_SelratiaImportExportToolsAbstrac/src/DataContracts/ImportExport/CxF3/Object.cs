using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    /// <summary>
    /// A CxF3 Object (cc:Object): one sample or recipe of the Resources' ObjectCollection with its
    /// colour values, device colour values, tolerances and physical attributes.
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    [XmlRoot(Namespace = "http://colorexchangeformat.com/CxF3-core", IsNullable = false)]
    public class Object
    {
        public string CreationDate { get; set; }

        [XmlArrayItem("ReflectanceSpectrum", typeof(ReflectanceSpectrum), IsNullable = false)]
        [XmlArrayItem("TransmittanceSpectrum", typeof(TransmittanceSpectrum), IsNullable = false)]
        [XmlArrayItem("EmissiveSpectrum", typeof(EmissiveSpectrum), IsNullable = false)]
        public object[] ColorValues { get; set; }

        [XmlArrayItem("ColorRecipe", typeof(ColorRecipe), IsNullable = false)]
        public object[] DeviceColorValues { get; set; }

        [XmlArrayItem("DeltaCIELab", typeof(DeltaCIELab), IsNullable = false)]
        [XmlArrayItem("DeltaCustom", typeof(DeltaCustom), IsNullable = false)]
        public object[] ColorDifferenceValues { get; set; }

        public PhysicalAttributes PhysicalAttributes { get; set; }

        [XmlAttribute]
        public string ObjectType { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string GUID { get; set; }
    }
}
