using System;
using System.Linq;
using Selratia.Spectrometer.Localization.Abstractions;

namespace Selratia.Spectrometer.Abstractions.Constants
{
    /// <summary>
    /// Der Spiegeltyp steuert mögliche Optionen.
    /// </summary>
    public class SpecularType
    {
        public static readonly SpecularType SPIN = new SpecularType(
            SPECULAR_TYPE.SPIN, 
            SpecularTypeEnum.SpIn,
            SpectroLiteralsResx.SPECULAR_SPIN);
        
        public static readonly SpecularType SPEX = new SpecularType(
            SPECULAR_TYPE.SPEX, 
            SpecularTypeEnum.SpEx,
            SpectroLiteralsResx.SPECULAR_SPEX);
        
        public static readonly SpecularType Wildcard = new SpecularType(
            SPECULAR_TYPE.NA, 
            SpecularTypeEnum.Na,
            SpectroLiteralsResx.SPECULAR_NA);

        /// <summary>
        /// Its order decides which entry FirstOrDefault finds first. The codes are distinct, so at
        /// most one entry matches.
        /// </summary>
        public static readonly SpecularType[] SpecularTypeCollection =
        [
            SPIN,
            SPEX,
            Wildcard
        ];

        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="SpecularType"/>-Klasse.
        /// </summary>
        /// <param name="specularTypeCode">Der Spiegeltyp-Code.</param>
        /// <param name="specularTypeEnum">Der Spiegeltyp als Enum.</param>
        /// <param name="displayName">Der Anzeigename.</param>
        private SpecularType(string specularTypeCode, SpecularTypeEnum specularTypeEnum, string displayName)
        {
            SpecularTypeCode = specularTypeCode;
            Enum = specularTypeEnum;
            DisplayName = displayName;
        }

        /// <summary>
        /// Der Spiegeltyp-Code.
        /// </summary>
        public string SpecularTypeCode { get; }
        
        /// <summary>
        /// Der Spiegeltyp als Enum.
        /// </summary>
        public SpecularTypeEnum Enum { get; }
        
        /// <summary>
        /// Der Anzeigename.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Gibt den Anzeigenamen ohne Sternchen zurück.
        /// </summary>
        /// <returns>Der Anzeigename ohne Sternchen.</returns>
        public string GetDisplayNameWithoutAsterisk()
        {
            // The comparison is by reference, which holds because instances exist only as these
            // static fields.
            return this == Wildcard ? string.Empty : DisplayName;
        }

        /// <summary>
        /// Gibt an, ob der Spiegel inkludiert ist.
        /// </summary>
        /// <returns>True, wenn der Spiegel inkludiert ist; andernfalls false.</returns>
        public bool IsSpecularIncluded => this == SPIN;
        
        /// <summary>
        /// Gibt den Spiegeltyp nach Code zurück.
        /// </summary>
        /// <param name="specularCode">Der Spiegeltyp-Code.</param>
        /// <returns>Der Spiegeltyp oder null.</returns>
        public static SpecularType GetSpecularTypeByCode(string specularCode)
        {
            // Null and unknown codes both give null. Use the OrDefault variant when Wildcard is
            // wanted.
            return specularCode == null ? null : 
                SpecularTypeCollection.FirstOrDefault(type => type.SpecularTypeCode == specularCode);
        }

        /// <summary>
        /// Gibt den Spiegeltyp nach Code oder den Standardwert zurück.
        /// </summary>
        /// <param name="specularCode">Der Spiegeltyp-Code.</param>
        /// <returns>Der Spiegeltyp oder <see cref="Wildcard"/>.</returns>
        public static SpecularType GetSpecularTypeOrDefaultByCode(string specularCode)
        {
            return specularCode == null ? 
                Wildcard : (SpecularTypeCollection.FirstOrDefault(type => type.SpecularTypeCode == specularCode) ?? 
                            Wildcard);
        }
        
        /// <summary>
        /// Gibt den Spiegeltyp aus einem Enum zurück.
        /// </summary>
        /// <param name="specularTypeEnum">Der Spiegeltyp als Enum.</param>
        /// <returns>Der Spiegeltyp.</returns>
        /// <exception cref="ArgumentOutOfRangeException">When specularTypeEnum has invalid value.</exception>
        public static SpecularType FromEnum(SpecularTypeEnum specularTypeEnum)
        {
            return specularTypeEnum switch
            {
                SpecularTypeEnum.SpIn => SPIN,
                SpecularTypeEnum.SpEx => SPEX,
                SpecularTypeEnum.Na => Wildcard,
                _ => throw new ArgumentOutOfRangeException(nameof(specularTypeEnum), specularTypeEnum, null)
            };
        }
        
        /// <summary>
        /// Prüft, ob der aktuelle Spiegeltyp einen eingehenden Spiegeltyp akzeptiert.
        /// </summary>
        /// <param name="incomingSpecularType">Der eingehende Spiegeltyp.</param>
        /// <returns>True, wenn der eingehende Spiegeltyp akzeptiert wird; andernfalls false.</returns>
        /// <exception cref="ArgumentOutOfRangeException">When incomingSpecularType has invalid value.</exception>
        public bool CanAccept(SpecularType incomingSpecularType)
        {
            // The check is asymmetric: SPIN accepts SPIN or NA, SPEX accepts SPEX or NA, and NA
            // accepts everything. For example, SPIN.CanAccept(SPEX) is false, but
            // NA.CanAccept(SPEX) is true. A null argument throws NullReferenceException unless
            // this instance is Wildcard.
            switch (Enum)
            {
                case SpecularTypeEnum.SpIn:
                    return incomingSpecularType.Enum is SpecularTypeEnum.SpIn or SpecularTypeEnum.Na;
                case SpecularTypeEnum.SpEx:
                    return incomingSpecularType.Enum is SpecularTypeEnum.SpEx or SpecularTypeEnum.Na;
                case SpecularTypeEnum.Na:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException(nameof(Enum), Enum, null);
            }
        }

        /// <summary>
        /// Gibt die String-Repräsentation des Spiegeltyps zurück.
        /// </summary>
        /// <returns>Der Spiegeltyp-Code.</returns>
        public override string ToString()
        {
            return SpecularTypeCode;
        }
        
    }
}
