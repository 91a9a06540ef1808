using System.Diagnostics;
using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.ComponentModel;
namespace Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF1
{
    [GeneratedCode("xsd", "4.8.3928.0")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class SampleAttribute
    {
        private Spectrum? spectrumField;
        private ColorVector? colorVectorField;
        private DeviceColor? deviceColorField;
        private NamedColor? namedColorField;
        private Density? densityField;
        private Recipe? recipeField;
        public Spectrum? Spectrum
        {
            get
            {
                return this.spectrumField;
            }
            set
            {
                this.spectrumField = value;
            }
        }
        public ColorVector? ColorVector
        {
            get
            {
                return this.colorVectorField;
            }
            set
            {
                this.colorVectorField = value;
            }
        }
        public DeviceColor? DeviceColor
        {
            get
            {
                return this.deviceColorField;
            }
            set
            {
                this.deviceColorField = value;
            }
        }
        public NamedColor? NamedColor
        {
            get
            {
                return this.namedColorField;
            }
            set
            {
                this.namedColorField = value;
            }
        }
        public Density? Density
        {
            get
            {
                return this.densityField;
            }
            set
            {
                this.densityField = value;
            }
        }
        public Recipe? Recipe
        {
            get
            {
                return this.recipeField;
            }
            set
            {
                this.recipeField = value;
            }
        }
    }
}
