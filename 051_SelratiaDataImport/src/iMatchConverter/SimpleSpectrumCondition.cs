/*
 * Holds one spectrum measurement's settings as plain strings and integers with no behaviour; from
 * Mode to CutOff, its properties follow the order of the values Jb5IMatchImporterV8 passes to
 * AddSpectrumConditionsRow.
 */
namespace Selratia.DataImport.iMatchConverter
{
    public class SimpleSpectrumCondition
    {
        public string Mode { get; set; }
        
        public string Geometry { get;  set; }
        
        public string Specular { get;  set; }
        
        /// <summary>
        /// The spectral range is whole numbers: first value, step between values and number of
        /// values.
        /// </summary>
        public int  FirstValue { get;  set; }
        
        public int  Step { get;  set; }
        
        public int ValuesCount { get;  set; }
        
        public string XUnit { get;  set; }
        
        public string YUnit { get;  set; }
        
        public string Origin { get;  set; }
        
        public string InstrumentSupplier { get;  set; }
        
        public string InstrumentType { get;  set; }
        
        public string InstrumentSerialNumber { get;  set; }
        
        public string OriginInfo { get;  set; }
        
        public string Aperture { get;  set; }
        
        public int CutOff { get;  set; }
    }
}
