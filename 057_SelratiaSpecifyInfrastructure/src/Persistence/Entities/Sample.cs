/*
 * Entity for a sample row: numeric measurement and formulation columns, most of them nullable,
 * plus links to other samples, folders, limits, spectra and properties. Only the backing-sample
 * link has a navigation pair, BackingSampleO and InverseBackingSampleO. WhitebaseSampleOid,
 * MasterSampleOid, FulltoneSampleOid and GroupingSampleOid are bare Guids, so reaching those
 * samples takes a separate lookup by key.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    public class Sample
    {
        /// <summary>
        /// Key that FolderSample.SampleOid and other samples' BackingSampleOid refer to.
        /// </summary>
        public Guid SampleOid { get; set; }

        public int SampleType { get; set; }

        /// <summary>
        /// Null when there is no backing sample. Otherwise it points at another Sample row, which
        /// lists this one in InverseBackingSampleO.
        /// </summary>
        public Guid? BackingSampleOid { get; set; }

        public Guid? WhitebaseSampleOid { get; set; }

        public string Name { get; set; }

        public string Memo { get; set; }

        public double? Contrast { get; set; }

        public double? Thickness { get; set; }

        public double? Viscosity { get; set; }

        public double? Topcoat { get; set; }

        public double? Titer { get; set; }

        public int? Technology { get; set; }

        public int? Contact { get; set; }

        public double? L { get; set; }

        public double? A { get; set; }

        public double? B { get; set; }

        public double? C { get; set; }

        public double? H { get; set; }

        public double? OffsetL { get; set; }

        public double? OffsetA { get; set; }

        public double? OffsetB { get; set; }

        public double? OffsetC { get; set; }

        public double? OffsetH { get; set; }

        public double? OffsetGloss { get; set; }

        /// <summary>
        /// This property is non-nullable, so a new instance holds DateTime.MinValue until it is
        /// set, while ModificationDate stays null.
        /// </summary>
        public DateTime CreationDate { get; set; }

        public DateTime? ModificationDate { get; set; }

        public bool? SelectedCalibration { get; set; }

        public double? BatchAmount { get; set; }

        public bool? Metallic { get; set; }

        public Guid? MasterSampleOid { get; set; }

        public Guid? FulltoneSampleOid { get; set; }

        public Guid? GroupingSampleOid { get; set; }

        public double? BreakdownLevel { get; set; }

        public int? Status { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public string Id { get; set; }

        public string ColorPreview { get; set; }

        public double? Concentration { get; set; }

        public double? SubstrateFactor { get; set; }

        public double? RenderCorrection { get; set; }

        public string SampleCode { get; set; }

        public int? FormulationType { get; set; }

        public int? ColorimetrySampleType { get; set; }

        public bool? ManuallyChanged { get; set; }

        public Guid? SharedBlobOid { get; set; }

        public double? SamplingAmount { get; set; }

        public string FormulationParameters { get; set; }

        public Guid? FormulationParametersOid { get; set; }

        public double? PigmentWeight { get; set; }

        public double? BinderWeight { get; set; }

        public string Discriminator { get; set; }


        #region Associations

        public virtual Sample? BackingSampleO { get; set; }

        /// <summary>
        /// Every collection starts as an empty list, so related rows can be added to a new sample
        /// without a null check. Assigning null replaces that list.
        /// </summary>
        public virtual ICollection<FolderSample> FolderSamples { get; set; } = new List<FolderSample>();

        public virtual ICollection<Sample> InverseBackingSampleO { get; set; } = new List<Sample>();

        public virtual ICollection<SampleLimit> SampleLimits { get; set; } = new List<SampleLimit>();

        public virtual ICollection<SampleSpectrum> SampleSpectrums { get; set; } = new List<SampleSpectrum>();

        /// <summary>
        /// Each Property points back only through its own Sample navigation. Property has no
        /// SampleOid field, only RecordOid.
        /// </summary>
        public virtual ICollection<Property> Properties { get; set; } = new List<Property>();
        #endregion
    }
}
