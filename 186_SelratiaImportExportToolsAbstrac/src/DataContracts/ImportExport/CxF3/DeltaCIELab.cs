using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3
{
    [Serializable]
    [GeneratedCode("xsd", "4.8.3928.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://colorexchangeformat.com/CxF3-core")]
    [XmlRoot(Namespace = "http://colorexchangeformat.com/CxF3-core", IsNullable = false)]
    public class DeltaCIELab
    {
        private double dlField;
        private bool dlFieldSpecified;
        private double daField;
        private bool daFieldSpecified;
        private double dbField;
        private bool dbFieldSpecified;
        private double dcField;
        private bool dcFieldSpecified;
        private double dhField;
        private bool dhFieldSpecified;
        private double deField;
        private bool deFieldSpecified;
        private DEcmcType dEcmcField;
        private DE94Type dE94Field;
        private DE2000Type dE2000Field;
        private string nameField;
        private string colorSpecificationField;
        private string standardRefField;

        public double dL
        {
            get { return dlField; }
            set { dlField = value; }
        }

        [XmlIgnore]
        public bool dLSpecified
        {
            get { return dlFieldSpecified; }
            set { dlFieldSpecified = value; }
        }

        public double dA
        {
            get { return daField; }
            set { daField = value; }
        }

        [XmlIgnore]
        public bool dASpecified
        {
            get { return daFieldSpecified; }
            set { daFieldSpecified = value; }
        }

        public double dB
        {
            get { return dbField; }
            set { dbField = value; }
        }

        [XmlIgnore]
        public bool dBSpecified
        {
            get { return dbFieldSpecified; }
            set { dbFieldSpecified = value; }
        }

        public double dC
        {
            get { return dcField; }
            set { dcField = value; }
        }

        [XmlIgnore]
        public bool dCSpecified
        {
            get { return dcFieldSpecified; }
            set { dcFieldSpecified = value; }
        }

        public double dH
        {
            get { return dhField; }
            set { dhField = value; }
        }

        [XmlIgnore]
        public bool dHSpecified
        {
            get { return dhFieldSpecified; }
            set { dhFieldSpecified = value; }
        }

        public double dE
        {
            get { return deField; }
            set { deField = value; }
        }

        [XmlIgnore]
        public bool dESpecified
        {
            get { return deFieldSpecified; }
            set { deFieldSpecified = value; }
        }

        public DEcmcType dEcmc
        {
            get { return dEcmcField; }
            set { dEcmcField = value; }
        }

        public DE94Type dE94
        {
            get { return dE94Field; }
            set { dE94Field = value; }
        }

        public DE2000Type dE2000
        {
            get { return dE2000Field; }
            set { dE2000Field = value; }
        }

        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [XmlAttribute(DataType = "NCName")]
        public string ColorSpecification
        {
            get { return colorSpecificationField; }
            set { colorSpecificationField = value; }
        }

        [XmlAttribute(DataType = "NCName")]
        public string StandardRef
        {
            get { return standardRefField; }
            set { standardRefField = value; }
        }
    }
}
