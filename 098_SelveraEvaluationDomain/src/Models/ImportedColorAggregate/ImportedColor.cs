using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;

namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate
{
    /// <summary>
    /// Defines the <see cref="ImportedColor" />
    /// </summary>
    public class ImportedColor : AggregateRoot<Guid>
    {
        public ImportedColor(
            Guid id,
            Guid jobId,
            Guid fileId,
            string externalColorId,
            string name,
            SourceFormatEnum sourceFormat,
            string? comment,
            int spectralStart,
            int spectralStep,
            List<ImportedSpectralReading> spectra,
            string instrumentType,
            string instrumentSerialNumber,
            string? standardId,
            string? measurementDeviceParams,
            // QTX
            QtxSpecularTypeEnum? specular,
            string? viewing,
            QtxUVContentEnum? uVContent,
            QtxUVCutoffEnum? uVCutoff,
            // CXF - Geometry and Filter
            CxfGeometryTypeEnum? geometryType,
            CxfFilterTypeEnum? filterType,
            string? aperture,
            bool? bandpassCorrected,
            // MES
            string? geometry,
            string? uvFilter,
            // LAB
            double? gloss,
            double? surfaceTemperature,
            double? ambientTemperature,
            DateTime creationDate,
            DateTime modificationDate) : base(id, creationDate, modificationDate)
        {
            this.JobId = jobId;
            this.FileId = fileId;
            this.ExternalColorId = externalColorId;
            this.Name = name;
            this.SourceFormat = sourceFormat;
            this.Comment = comment;
            this.SpectralStart = spectralStart;
            this.SpectralStep = spectralStep;
            // The caller's list is stored as the same instance, so any later changes the caller
            // makes to it are seen here.
            this.Spectra = spectra;
            // Coordinates always start empty. The property has no setter, so entries can only be
            // added to this list afterwards.
            this.ColorCoordinates = new List<ImportedColorCoordinates>();
            this.InstrumentType = instrumentType;
            this.InstrumentSerialNumber = instrumentSerialNumber;
            this.StandardId = standardId;
            this.MeasurementDeviceParams = measurementDeviceParams;
            // QTX
            this.Specular = specular;
            this.Viewing = viewing;
            this.UVContent = uVContent;
            this.UVCutoff = uVCutoff;
            // CXF - Geometry and Filter
            this.GeometryType = geometryType;
            this.FilterType = filterType;
            this.Aperture = aperture;
            this.BandpassCorrected = bandpassCorrected;
            // MES
            this.Geometry = geometry;
            this.UvFilter = uvFilter;
            // LAB
            this.Gloss = gloss;
            this.SurfaceTemperature = surfaceTemperature;
            this.AmbientTemperature = ambientTemperature;
        }

        /// <summary>
        /// Gets or sets the JobId
        /// </summary>
        public Guid JobId { get; set; }

        /// <summary>
        /// Gets or sets the FileId
        /// </summary>
        public Guid FileId { get; set; }

        /// <summary>
        /// Gets or sets the ExternalColorId
        /// </summary>
        public string ExternalColorId { get; set; }

        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the SourceFormat
        /// </summary>
        public SourceFormatEnum SourceFormat { get; set; }

        /// <summary>
        /// Gets or sets the Comment
        /// </summary>
        public string? Comment { get; set; }

        /// <summary>
        /// Gets or sets the SpectralStart
        /// </summary>
        public int SpectralStart { get; set; }

        /// <summary>
        /// Gets or sets the SpectralStep
        /// </summary>
        public int SpectralStep { get; set; }

        /// <summary>
        /// Gets or sets the Spectra
        /// </summary>
        public List<ImportedSpectralReading> Spectra { get; set; }

        /// <summary>
        /// Gets the ColorCoordinates
        /// </summary>
        public List<ImportedColorCoordinates> ColorCoordinates { get; }

        /// <summary>
        /// Gets or sets the InstrumentType, InstrumentSerialNumber, StandardId, MeasurementDeviceParams
        /// </summary>
        public string InstrumentType { get; set; }
        public string InstrumentSerialNumber { get; set; }
        public string? StandardId { get; set; }
        public string? MeasurementDeviceParams { get; set; }

        /// <summary>
        /// Gets or sets QTX-specific properties
        /// </summary>
        public QtxSpecularTypeEnum? Specular { get; set; }
        public string? Viewing { get; set; }
        public QtxUVContentEnum? UVContent { get; set; }
        public QtxUVCutoffEnum? UVCutoff { get; set; }

        /// <summary>
        /// Gets or sets CXF-specific properties
        /// </summary>
        public CxfGeometryTypeEnum? GeometryType { get; set; }
        public CxfFilterTypeEnum? FilterType { get; set; }
        public string? Aperture { get; set; }
        public bool? BandpassCorrected { get; set; }

        /// <summary>
        /// Gets or sets MES-specific properties
        /// </summary>
        public string? Geometry { get; set; }
        public string? UvFilter { get; set; }

        /// <summary>
        /// Gets or sets LAB-specific properties
        /// </summary>
        public double? Gloss { get; set; }
        public double? SurfaceTemperature { get; set; }
        public double? AmbientTemperature { get; set; }

        /// <summary>
        /// Gets a value indicating whether the color is batch (dual standard)
        /// Returns true if StandardId is not null
        /// </summary>
        public bool IsBatch => StandardId != null;

        /// <summary>
        /// Gets the normalized measurement conditions from the color's source format
        /// </summary>
        /// <returns>A tuple containing geometry, filter, and aperture or null values if not available</returns>
        public (CommonGeometryEnum? Geometry, CommonFilterEnum? Filter, string? Aperture) GetMeasurementConditions()
        {
            // This switch decides which set of format fields is read. Fields that belong to other
            // formats are ignored even when they are populated. Aperture is passed through
            // unchanged for every known format. An unrecognised format yields all three values as
            // null, so null means "not available" and not "default".
            return this.SourceFormat switch
            {
                SourceFormatEnum.Qtx => (
                    MapQtxGeometry(this.Geometry, this.Specular),
                    MapQtxFilter(this.UVCutoff, this.UVContent),
                    this.Aperture
                ),
                SourceFormatEnum.Mes => (
                    MapMesGeometry(this.Geometry),
                    MapMesFilter(this.UvFilter),
                    this.Aperture
                ),
                SourceFormatEnum.Cxf => (
                    MapCxfGeometry(this.GeometryType),
                    MapCxfFilter(this.FilterType),
                    this.Aperture
                ),
                _ => (null, null, null)
            };
        }

        #region Private Mapping Methods

        /// <summary>
        /// This method returns null when neither the geometry text nor Specular identifies a known
        /// geometry.
        /// </summary>
        private static CommonGeometryEnum? MapQtxGeometry(string? geometry, QtxSpecularTypeEnum? specular)
        {
            // QTX Geometry mapping:
            // - If Geometry field contains "45/0" or "45:0" variants, return 45/0
            // - Otherwise, Geometry is "d/8" variant, need to check Specular attribute:
            //   - If Specular = SpecularIncluded, return d/8 SCI
            //   - If Specular = SpecularExcluded, return d/8 SCE

            var normalizedGeometry = geometry?.Trim().ToLowerInvariant();
            // Both "/" and ":" separators are accepted because exporters differ. Whitespace and
            // case are already stripped, so " 45:0 " also matches. A 45/0 value wins before
            // Specular is looked at, so a stray Specular flag on a 45/0 reading never turns it
            // into d/8.
            if (normalizedGeometry == "45/0" || normalizedGeometry == "45:0")
                return CommonGeometryEnum.FortyFiveZero;

            // For d/8 geometry, rely on Specular attribute
            if (specular.HasValue)
            {
                // Specular takes precedence over the geometry text. Any Specular value at all is
                // read as a d/8 measurement, even when Geometry is null or holds something other
                // than "d/8".
                switch (specular.Value)
                {
                    case QtxSpecularTypeEnum.SpecularIncluded:
                        return CommonGeometryEnum.D8Sci;
                    case QtxSpecularTypeEnum.SpecularExcluded:
                        return CommonGeometryEnum.D8Sce;
                }
            }

            // Fallback: if geometry string is just "d/8" without specular info
            return normalizedGeometry switch
            {
                "d/8" => CommonGeometryEnum.D8,
                _ => null
            };
        }

        /// <summary>
        /// A null or empty string returns early. A whitespace-only string passes this check but
        /// then matches no case and also yields null.
        /// </summary>
        private static CommonGeometryEnum? MapMesGeometry(string? geometry)
        {
            // MES Geometry mapping based on provided description:
            // - If includes both DI:8 and DE:8 -> d/8 SCI + d/8 SCE
            // - If includes only DI:8 -> d/8 SCI
            // - If includes only DE:8 -> d/8 SCE
            // - 45/0 options matching the MES file -> return 45/0

            if (string.IsNullOrEmpty(geometry))
                return null;

            // Only exact whole strings match after trimming and lower-casing. "di:8,de:8" must
            // come in this order with no space after the comma, so "de:8,di:8" or "di:8, de:8"
            // maps to null.
            return geometry.Trim().ToLowerInvariant() switch
            {
                "di:8" => CommonGeometryEnum.D8Sci,
                "de:8" => CommonGeometryEnum.D8Sce,
                "di:8,de:8" => CommonGeometryEnum.D8SciSce,
                "d/8" or "d:8" => CommonGeometryEnum.D8,
                "45/0" or "45:0" => CommonGeometryEnum.FortyFiveZero,
                _ => null
            };
        }

        /// <summary>
        /// This is a one-to-one mapping. A null input or an enum value added later without a
        /// matching case yields null.
        /// </summary>
        private static CommonGeometryEnum? MapCxfGeometry(CxfGeometryTypeEnum? geometryType)
        {
            // For CXF files, geometry type is directly provided in the file
            return geometryType switch
            {
                CxfGeometryTypeEnum.Wildcard => CommonGeometryEnum.Wildcard,
                CxfGeometryTypeEnum.D8Sci => CommonGeometryEnum.D8Sci,
                CxfGeometryTypeEnum.D8Sce => CommonGeometryEnum.D8Sce,
                CxfGeometryTypeEnum.D8 => CommonGeometryEnum.D8,
                CxfGeometryTypeEnum.D8SciSce => CommonGeometryEnum.D8SciSce,
                CxfGeometryTypeEnum.FortyFiveZero => CommonGeometryEnum.FortyFiveZero,
                CxfGeometryTypeEnum.ZeroZero => CommonGeometryEnum.ZeroZero,
                CxfGeometryTypeEnum.DZero => CommonGeometryEnum.DZero,
                CxfGeometryTypeEnum.Ma3Circular => CommonGeometryEnum.Ma3Circular,
                CxfGeometryTypeEnum.Ma4Circular => CommonGeometryEnum.Ma4Circular,
                CxfGeometryTypeEnum.Ma5Planar => CommonGeometryEnum.Ma5Planar,
                CxfGeometryTypeEnum.Ma6Planar => CommonGeometryEnum.Ma6Planar,
                CxfGeometryTypeEnum.Transmission => CommonGeometryEnum.Transmission,
                _ => null
            };
        }

        private static CommonFilterEnum? MapQtxFilter(QtxUVCutoffEnum? cutoff, QtxUVContentEnum? content)
        {
            // QTX Filter mapping:
            // 1. If cutoff present, use M2 with specific cutoffs
            // 2. Otherwise, use content property:
            //    - Included -> M0
            //    - Calibrated -> M1
            //    - Excluded -> M2

            if (cutoff.HasValue)
            {
                // Only an explicit cutoff decides the filter once it is set. UVContent is then
                // ignored, even when the cutoff value is unknown and the result is null.
                return cutoff.Value switch
                {
                    QtxUVCutoffEnum.Cutoff_400 => CommonFilterEnum.M2_400,
                    QtxUVCutoffEnum.Cutoff_420 => CommonFilterEnum.M2_420,
                    QtxUVCutoffEnum.Cutoff_460 => CommonFilterEnum.M2_460,
                    QtxUVCutoffEnum.Cutoff_480 => CommonFilterEnum.M2,
                    _ => null
                };
            }

            // This branch is reached only when no cutoff is recorded.
            if (content.HasValue)
            {
                return content.Value switch
                {
                    QtxUVContentEnum.Included => CommonFilterEnum.M0,
                    QtxUVContentEnum.Calibrated => CommonFilterEnum.M1,
                    QtxUVContentEnum.Excluded => CommonFilterEnum.M2,
                    _ => null
                };
            }

            // Null means the conditions are unknown. Callers get null rather than a default
            // filter.
            return null;
        }

        private static CommonFilterEnum? MapMesFilter(string? uvFilter)
        {
            // MES UV Filter mapping:
            // - If filter set to something like "inc", "UVInc", "GG-D65", map to M1
            // - If filter is "UVExc" -> M2

            return uvFilter?.Trim().ToUpperInvariant() switch
            {
                "INC" or "UVINC" or "GG-D65" => CommonFilterEnum.M1,
                "UVEXC" => CommonFilterEnum.M2,
                _ => null
            };
        }

        /// <summary>
        /// Filter types with no matching case yield null, as does a null input.
        /// </summary>
        private static CommonFilterEnum? MapCxfFilter(CxfFilterTypeEnum? filterType)
        {
            // For CXF files, filter type is directly provided in the file
            return filterType switch
            {
                CxfFilterTypeEnum.M0 => CommonFilterEnum.M0,
                CxfFilterTypeEnum.M1 => CommonFilterEnum.M1,
                CxfFilterTypeEnum.M2 => CommonFilterEnum.M2,
                CxfFilterTypeEnum.M3 => CommonFilterEnum.M3,
                CxfFilterTypeEnum.M2_400 => CommonFilterEnum.M2_400,
                CxfFilterTypeEnum.M2_420 => CommonFilterEnum.M2_420,
                CxfFilterTypeEnum.M2_460 => CommonFilterEnum.M2_460,
                _ => null
            };
        }

        #endregion
    }
}
