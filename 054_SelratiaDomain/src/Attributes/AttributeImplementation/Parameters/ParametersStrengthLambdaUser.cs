/*
 * Holds an optional user wavelength in nanometres for the strength-at-user-wavelength attribute.
 * It falls back to 550 when none is set and shows the effective value in both the header appendix
 * and the localized readable content.
 */
using Selratia.Domain.Constants.Attributes;
using Selratia.Localization.Abstractions;
using System;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersStrengthLambdaUser : IAttributeParameters
    {
        // constructors
        public ParametersStrengthLambdaUser(int? userWaveLength)
        {
            // Null is kept as given. The 550 fallback applies only when reading through
            // GetUserWaveLength.
            UserWaveLength = userWaveLength;
        }

        public int? UserWaveLength { get; set; }

        public int GetUserWaveLength()
        {
            //This is getting very important, default value!
            return UserWaveLength ?? 550;
        }
        public Guid AttributeTypeOid => AttributeType.StrengthLambdaUserWavelength.AttributeOid;

        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            // For example, a null wavelength gives "[550nm]".
            return $"[{GetUserWaveLength()}nm]";
        }

        public string ToReadableContent()
        {
            // F0 on an int prints no decimals, so 550 becomes "550nm" after the localized label.
            var format = LiteralsResx.WAVELENGTH + ": {0:F0}nm";
            return ToReadableContent(format, System.Globalization.CultureInfo.CurrentCulture);
        }

        public string ToReadableContent(string format, IFormatProvider provider)
        {
            return string.Format(provider, format, GetUserWaveLength());
        }
    }
}
