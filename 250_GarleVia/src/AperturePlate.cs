/*
 * Defines a closed set of aperture plate values. Each value has a one-letter Id, a fixed UserId
 * label and a localized display name. Every instance registers itself under its Id in a shared
 * static dictionary while the class initializes. FromIdOrDefault uses that dictionary to map a
 * stored Id back to the same object, and returns Lav for any Id it does not recognize.
 */
namespace GarleVia
{
    using System;
    using System.Collections.Generic;

    public class AperturePlate
    {
        public const string AutoId = "D";
        public const string XlavId = "X";
        public const string LavId = "N";
        public const string MavId = "M";
        public const string SavId = "S";
        public const string UsavId = "U";
        public const string XusavId = "A";

        public const string VariablePositionId = "?";

        /// <summary>
        /// This must stay above the instance fields, because static initializers run in text order
        /// and each constructor adds to this dictionary.
        /// </summary>
        private static readonly Dictionary<string, AperturePlate> AllElementsDictionary = new Dictionary<string, AperturePlate>();

        public static readonly AperturePlate Auto = new AperturePlate(() => TextRes.APERTURE_AUTO, AutoId, "Auto");
        public static readonly AperturePlate Xlav = new AperturePlate(() => TextRes.APERTURE_XLAV, XlavId, "XLAV");
        public static readonly AperturePlate Lav = new AperturePlate(() => TextRes.APERTURE_LAV, LavId, "LAV");
        public static readonly AperturePlate Mav = new AperturePlate(() => TextRes.APERTURE_MAV, MavId, "MAV");
        public static readonly AperturePlate Sav = new AperturePlate(() => TextRes.APERTURE_SAV, SavId, "SAV");
        public static readonly AperturePlate Usav = new AperturePlate(() => TextRes.APERTURE_USAV, UsavId, "USAV");
        public static readonly AperturePlate Xusav = new AperturePlate(() => TextRes.APERTURE_XUSAV, XusavId, "XUSAV");
        public static readonly AperturePlate VariablePosition = new AperturePlate(() => TextRes.APERTURE_VARIABLE, VariablePositionId, "Unknown");

        private readonly Func<string> literalDelegate;

        public string Id { get; }

        public string UserId { get; }

        /// <summary>
        /// The delegate runs on every access, so the text is read from TextRes each time rather
        /// than stored.
        /// </summary>
        public string DisplayName => this.literalDelegate();

        private AperturePlate(Func<string> literalDelegate, string id, string userId)
        {
            this.literalDelegate = literalDelegate;
            Id = id;
            UserId = userId;
            // Dictionary.Add throws on a repeated Id, so every instance needs a distinct Id.
            AllElementsDictionary.Add(Id, this);
        }

        public static AperturePlate FromIdOrDefault(string id)
        {
            // A null id makes ContainsKey throw ArgumentNullException instead of returning the
            // default.
            if (!AllElementsDictionary.ContainsKey(id))
            {
                return Default();
            }

            return AllElementsDictionary[id];
        }

        public static AperturePlate Default()
        {
            return Lav;
        }

        public override string ToString()
        {
            return $"'{DisplayName}' ({Id})";
        }
    }
}
