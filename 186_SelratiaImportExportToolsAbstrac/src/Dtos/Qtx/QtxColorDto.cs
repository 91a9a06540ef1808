using Selratia.ImportExportTools.Abstractions;
using System.Collections.Generic;

namespace Selratia.ImportExportTools.Abstractions.Dtos.Qtx
{
    public record QtxBaseColorDto
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public QtxBaseColorDto()
        {
            // Each new color gets a fresh identifier, so two default-constructed colors never
            // compare equal.
            ColorId = System.Guid.NewGuid();
            Comment = string.Empty;
            // Null means no status was given, which is distinct from true or false.
            Status = null;
        }

        /// <summary>
        /// The identifier of the base color
        /// </summary>
        public System.Guid ColorId { get; set; }

        /// <summary>
        /// Comment of the measured color
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Status of the measured color
        /// </summary>
        public bool? Status { get; set; }
    }

    public record QtxColorDto : QtxBaseColorDto
    {
        /// <summary>
        /// Human readable name of the measured color
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Advanced measurement device parameters e.g. ApertureID
        /// </summary>
        public string MeasurementDeviceParams { get; set; } = string.Empty;

        /// <summary>
        /// Measurement of the color
        /// </summary>
        public QtxColorMeasurementDto Measurement { get; set; } = new QtxColorMeasurementDto();

        /// <summary>
        /// Unrecognized fields in the QTX file, preserved for round-trip fidelity.
        /// Key is the field name, value is the raw value.
        /// </summary>
        public Dictionary<string, string> UnrecognizedFields { get; } = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Keeps a public parameterless constructor next to the copy constructor so callers and
        /// deserializers can still create instances.
        /// </summary>
        public QtxColorDto()
        {
        }

        /// <summary>
        /// Copy constructor used by the record with-expression; every property is copied except the
        /// field dictionary.
        /// </summary>
        protected QtxColorDto(QtxColorDto original) : base(original)
        {
            Name = original.Name;
            MeasurementDeviceParams = original.MeasurementDeviceParams;
            CreationDate = original.CreationDate;
            ModificationDate = original.ModificationDate;
            // Measurement is shared by reference, so changing it through a copy also changes the
            // original.
            Measurement = original.Measurement;
            // The field dictionary is rebuilt so a copy can add or remove entries without touching
            // the original, and the new one keeps case-insensitive keys.
            UnrecognizedFields = new Dictionary<string, string>(original.UnrecognizedFields, System.StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Denotes creation date of the measured color in the QTX file (with timezone offset as written)
        /// </summary>
        public System.DateTimeOffset? CreationDate { get; set; }

        /// <summary>
        /// Denotes modification date of the measured color in the QTX file (with timezone offset as written)
        /// </summary>
        public System.DateTimeOffset? ModificationDate { get; set; }

        /// <summary>
        /// UnrecognizedFields is left out on purpose: two colors differing only in extra file
        /// fields still compare equal.
        /// </summary>
        public virtual bool Equals(QtxColorDto other)
        {
            return base.Equals(other)
                && EqualityComparer<string>.Default.Equals(Name, other.Name)
                && EqualityComparer<string>.Default.Equals(MeasurementDeviceParams, other.MeasurementDeviceParams)
                && EqualityComparer<System.DateTimeOffset?>.Default.Equals(CreationDate, other.CreationDate)
                && EqualityComparer<System.DateTimeOffset?>.Default.Equals(ModificationDate, other.ModificationDate)
                && EqualityComparer<QtxColorMeasurementDto>.Default.Equals(Measurement, other.Measurement);
        }

        public override int GetHashCode()
        {
            // The hash uses the same members as Equals, so it stays consistent with that equality.
            return System.HashCode.Combine(base.GetHashCode(), Name, MeasurementDeviceParams, CreationDate, ModificationDate, Measurement);
        }
    }
}
