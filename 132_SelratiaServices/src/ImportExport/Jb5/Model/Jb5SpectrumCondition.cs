/*
 * Describes the measurement conditions of a spectrum: mode, geometry, wavelength grid, origin,
 * instrument, aperture, filter, cut-off and units. Equality and hashing use the same parts,
 * comparing geometry by its specular and geometry types and origin by its Enum value. As a result,
 * two conditions built separately from equivalent values match as dictionary keys or in set
 * operations.
 */
using System;
using Selratia.Spectrometer.Abstractions.Constants;
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.Model
{
    public class Jb5SpectrumCondition : IEquatable<Jb5SpectrumCondition>
    {
        /// <summary>
        /// sphere measurement mode
        /// </summary>
        public string Mode { get; set; }
        public SpecularGeometryType SpecularGeometry { get; set; }
        public int FirstValue { get; set; }
        public int Step { get; set; }
        public int ValuesCount { get; set; }
        public SpectrumOriginType Origin { get; set; }
        public string OriginInfo { get; set; }
        public InstrumentType Instrument { get; set; }
        public string InstrumentSerialNumber { get; set; }
        public ApertureTypeSafe Aperture { get; set; }
        public FilterType Filter { get; set; }
        public int CutOff { get; set; }
        public string XUnit { get; set; }
        public string YUnit { get; set; }

        /// <summary>
        /// MemberwiseClone gives a shallow copy: a new instance whose properties hold the same
        /// values and object references as this one, so assigning a property on either afterwards
        /// does not change the other.
        /// </summary>
        public Jb5SpectrumCondition DeepCopy()
        {
            return MemberwiseClone() as Jb5SpectrumCondition;
        }

        /// <summary>
        /// Strings are compared with string.Equals, which is ordinal and case-sensitive.
        /// SpecularGeometry is compared through its two derived types rather than as an object, and
        /// Origin through its Enum, so instances holding different but equivalent objects still
        /// count as equal.
        /// </summary>
        public bool Equals(Jb5SpectrumCondition other)
        {
            return other != null
                   && Mode.Equals(other.Mode)
                   && SpecularGeometry.GetSpecularType() == other.SpecularGeometry.GetSpecularType()
                   && SpecularGeometry.GetGeometryType() == other.SpecularGeometry.GetGeometryType()
                   && FirstValue == other.FirstValue
                   && Step == other.Step
                   && ValuesCount == other.ValuesCount
                   && Origin.Enum == other.Origin.Enum
                   && OriginInfo.Equals(other.OriginInfo)
                   && Instrument == other.Instrument
                   && InstrumentSerialNumber.Equals(other.InstrumentSerialNumber)
                   && Aperture.Equals(other.Aperture)
                   && Filter == other.Filter
                   && CutOff == other.CutOff
                   && XUnit.Equals(other.XUnit)
                   && YUnit.Equals(other.YUnit);
        }

        /// <summary>
        /// Routes any object through the typed overload; an object of another type becomes null
        /// there and so compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as Jb5SpectrumCondition);
        }

        /// <summary>
        /// Combines the parts by multiplying the running hash by 397 and XOR-ing in the next part's
        /// hash, with null parts contributing 0.
        /// </summary>
        public override int GetHashCode()
        {
            // Overflow wraps instead of throwing. The hash uses the specular and geometry types
            // and the origin's Enum value, as Equals does.
            unchecked
            {
                var hashCode = Mode != null ? Mode.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (SpecularGeometry != null ? SpecularGeometry.GetSpecularType().GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SpecularGeometry != null ? SpecularGeometry.GetGeometryType().GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ FirstValue;
                hashCode = (hashCode * 397) ^ Step;
                hashCode = (hashCode * 397) ^ ValuesCount;
                hashCode = (hashCode * 397) ^ (Origin != null ? Origin.Enum.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (OriginInfo != null ? OriginInfo.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Instrument != null ? Instrument.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (InstrumentSerialNumber != null ? InstrumentSerialNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Aperture != null ? Aperture.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Filter != null ? Filter.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ CutOff;
                hashCode = (hashCode * 397) ^ (XUnit != null ? XUnit.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (YUnit != null ? YUnit.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Space-separated parts for logging; null parts print as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"{Mode} {SpecularGeometry} {FirstValue} {Step} {ValuesCount} {Origin} {OriginInfo} {Instrument} {InstrumentSerialNumber} {Aperture} {Filter} {CutOff} {XUnit} {YUnit}";
        }
    }
}
