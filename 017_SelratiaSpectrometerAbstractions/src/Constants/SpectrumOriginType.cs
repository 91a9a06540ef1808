using System.Collections.Generic;
using System.Linq;

namespace Selratia.Spectrometer.Abstractions.Constants
{

    /// <summary>
    /// Definiert den Herkunfttyp eines Spektrums. (Gemessen, Berechnet, etc.)
    /// </summary>
    public class SpectrumOriginType
    {
        /// <summary>
        /// Dropdown für Herkunfttyp.
        /// </summary>
        public enum SpectrumOriginTypeEnum
        {
            Simulation = 1,
            Measured = 2,
            NetProfiled = 3,
            Manual = 4,
            Artificial = 5,
            Reconstructed = 6,
            Predicted = 7,
            Xrga = 8,
            Wildcard = 9
        }

        /// <summary>
        /// The list has to be declared before the instances below it, because static fields
        /// initialise in textual order and each constructor adds itself to this list. Moving it
        /// lower would make the constructors add to a null list.
        /// </summary>
        private static readonly IList<SpectrumOriginType> AllSpectrumOriginTypes = new List<SpectrumOriginType>();

        /// <summary>
        /// Registration order follows declaration order, not enum value, so GetAll lists Measured
        /// before Simulation.
        /// </summary>
        public static readonly SpectrumOriginType Measured = new SpectrumOriginType(
            SpectrumOriginTypeEnum.Measured, 
            "Measured");
        
        public static readonly SpectrumOriginType Simulation = new SpectrumOriginType(
            SpectrumOriginTypeEnum.Simulation, 
            "Simulation");
        
        public static readonly SpectrumOriginType Netprofiled = new SpectrumOriginType(
            SpectrumOriginTypeEnum.NetProfiled, 
            "NetProfiled");
        
        public static readonly SpectrumOriginType Manual = new SpectrumOriginType(
            SpectrumOriginTypeEnum.Manual, 
            "Manual");
        
        public static readonly SpectrumOriginType Artificial = new SpectrumOriginType(
            SpectrumOriginTypeEnum.Artificial, 
            "Artificial");

        public static readonly SpectrumOriginType Reconstructed = new SpectrumOriginType(
            SpectrumOriginTypeEnum.Reconstructed,
            "Reconstructed");

        public static readonly SpectrumOriginType Predicted = new SpectrumOriginType(
            SpectrumOriginTypeEnum.Predicted,
            "Predicted");

        public static readonly SpectrumOriginType Xrga = new SpectrumOriginType(
            SpectrumOriginTypeEnum.Xrga,
            "Xrga");

        /// <summary>
        /// The Wildcard persists as "*", so the string conversion and FromId disagree on it. "*"
        /// converts from a string, but FromId expects the enum name "Wildcard".
        /// </summary>
        public static readonly SpectrumOriginType Wildcard = new SpectrumOriginType(
            SpectrumOriginTypeEnum.Wildcard,
            "*");

        /// <summary>
        /// Gibt eine Liste aller möglichen Herkunftstypen zurück.
        /// </summary>
        public static ICollection<SpectrumOriginType> GetAll => AllSpectrumOriginTypes;
        
        public SpectrumOriginType.SpectrumOriginTypeEnum Enum { get; }

        private readonly string origin;

        private int Id { get; }
        
        private SpectrumOriginType(SpectrumOriginTypeEnum spectrumOriginTypeEnum, string origin)
        {
            // Each instance registers itself here, so this private constructor is the only way an
            // instance can join the lookups.
            AllSpectrumOriginTypes.Add(this);

            this.origin = origin;
            Enum = spectrumOriginTypeEnum;
            Id = (int)spectrumOriginTypeEnum;
        }

        #region implicit-Operator
        
        /// <summary>
        /// Implizite Konvertierung zum int.
        /// </summary>
        /// <param name="spectrumOriginType">Der Herkunftstyp.</param>
        /// <returns>Die Id.</returns>
        public static implicit operator int(SpectrumOriginType spectrumOriginType)
        {
            // A null argument throws NullReferenceException here, unlike the string conversion,
            // which maps null to "".
            return spectrumOriginType.Id;
        }

        /// <summary>
        /// Implizite Konvertierung vom int.
        /// </summary>
        /// <param name="id">Die Id.</param>
        /// <returns>Der Herkunftstyp.</returns>
        public static implicit operator SpectrumOriginType(int id)
        {
            // An unknown id gives null, not Wildcard.
            return AllSpectrumOriginTypes.FirstOrDefault(f => f.Id == id);
        }
        
        /// <summary>
        /// Implizite Konvertierung vom string.
        /// </summary>
        /// <param name="so">Das Origin.</param>
        /// <returns>Der Herkunftstyp.</returns>
        public static implicit operator SpectrumOriginType(string so)
        {
            // This matches on the persisted origin text, which is case-sensitive. For example
            // "NetProfiled" matches, but "netprofiled" gives null.
            return AllSpectrumOriginTypes.FirstOrDefault(f => f.origin == so);
        }
        
        /// <summary>
        /// Implizite Konvertierung zum string.
        /// </summary>
        /// <param name="so">Der Herkunftstyp.</param>
        /// <returns>Das Origin.</returns>
        public static implicit operator string(SpectrumOriginType so)
        {
            return so != null ? so.origin : "";
        }
        
        /// <summary>
        /// Ausgabe als string.
        /// </summary>
        /// <returns>Das Origin.</returns>
        public override string ToString()
        {
            return origin;
        }
        
        /// <summary>
        /// Wert, der in Datenbank o.ä. persistiert wird
        /// </summary>
        /// <returns>Das Origin.</returns>
        public string OriginId => origin;
        
        /// <summary>
        /// Der Herkunftstyp als string.
        /// </summary>
        /// <param name="spectrumOriginTypeStr">Der Herkunftstyp.</param>
        /// <returns>Der Herkunftstyp.</returns>
        public static SpectrumOriginType FromId(string spectrumOriginTypeStr)
        {
            // This matches the enum member name, not the origin text. The two differ only for
            // Wildcard ("Wildcard" against "*").
            return spectrumOriginTypeStr == null ? null : 
                AllSpectrumOriginTypes.FirstOrDefault(f => f.Enum.ToString() == spectrumOriginTypeStr);
        }
        
        /// <summary>
        /// Der Herkunftstyp als string oder Wildcard.
        /// </summary>
        /// <param name="spectrumOriginTypeStr">Der Herkunftstyp.</param>
        /// <returns>Der Herkunftstyp.</returns>
        public static SpectrumOriginType FromIdOrDefault(string spectrumOriginTypeStr)
        {
            // Null and unknown names both fall back to Wildcard, where FromId returns null for
            // them.
            return spectrumOriginTypeStr == null ? 
                Wildcard : AllSpectrumOriginTypes.FirstOrDefault(f => f.Enum.ToString() == spectrumOriginTypeStr) 
                           ?? Wildcard;
        }
        
        /// <summary>
        /// Der Herkunftstyp als enum.
        /// </summary>
        /// <param name="spectrumOriginTypeEnum">Der Herkunftstyp.</param>
        /// <returns>Der Herkunftstyp.</returns>
        public static SpectrumOriginType FromEnum(SpectrumOriginTypeEnum spectrumOriginTypeEnum)
        {
            return AllSpectrumOriginTypes.FirstOrDefault(f => f.Enum == spectrumOriginTypeEnum);
        }
        
        #endregion        
       
    }
}
