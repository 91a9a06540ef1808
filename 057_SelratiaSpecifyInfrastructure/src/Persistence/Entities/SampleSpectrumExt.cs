/*
 * Holds extra measured values for one sample spectrum row, keyed by SampleSpectrumOid and linked
 * to that row through SampleSpectrumO. Every value is a nullable double, so a missing measurement
 * is stored as null rather than zero.
 */
using System;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    public class SampleSpectrumExt
    {
        // Summarizes the attributes in SampleSpectrum_Ext (one to one with Sample_Spectrum)
        public Guid SampleSpectrumOid { get; set; }
        public double? Graininess { get; set; }
        public double? Coarseness { get; set; }
        public double? DiffuseCoarseness { get; set; }
        public double? Flop { get; set; }
        /// <summary>
        /// Sparkle grade, area and intensity, Lorvenex and glint each come as three properties, one
        /// per numeric suffix.
        /// </summary>
        public double? SparkleGrade15 { get; set; }
        public double? SparkleGrade45 { get; set; }
        public double? SparkleGrade75 { get; set; }
        public double? SparkleArea15 { get; set; }
        public double? SparkleArea45 { get; set; }
        public double? SparkleArea75 { get; set; }
        public double? SparkleInt15 { get; set; }
        public double? SparkleInt45 { get; set; }
        public double? SparkleInt75 { get; set; }
        public double? Lorvenex15 { get; set; }
        public double? Lorvenex45 { get; set; }
        public double? Lorvenex75 { get; set; }
        public double? Glint25 { get; set; }
        public double? Glint45 { get; set; }
        public double? Glint75 { get; set; }
        public double? Gloss { get; set; }  // unit:  0/60 Reflectometer units, GU or Gloss Units
        public double? BrillianceIndex { get; set; }
        
        /* Virtual */
        public virtual SampleSpectrum SampleSpectrumO { get; set; }
    }
}
