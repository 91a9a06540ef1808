/*
 * Carries the settings for the strength attribute. These are a user wavelength, the color strength
 * method, whether Saunderson correction applies, and optional illuminant and observer overrides.
 * The constructor builds a fixed list of eleven methods with localized names. The readable content
 * finds the chosen method's name in that list. The header appendix is empty.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using System;
using System.Linq;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersStrengthRelated : IAttributeParameters
    {
        /// <summary>
        /// Rebuilt by every constructor call. It is independent of Method, so changing Method does
        /// not alter it.
        /// </summary>
        [Transient]
        public ImprovedObservableCollection<StrengthMethod> Modes { get; }

        public ParametersStrengthRelated(int userWaveLength, ColorStrengthMethodEnum method, bool doSaundersonCorrection)
        {
            UserWaveLength = userWaveLength;
            Method = method;
            DoSaundersonCorrection = doSaundersonCorrection;

            // Each entry pairs a ColorStrengthMethodEnum value with its display name, and None
            // shows as "-". A method value not listed here has no name to display.
            Modes = new ImprovedObservableCollection<StrengthMethod>
            {
                new StrengthMethod(ColorStrengthMethodEnum.None, "-"),
                new StrengthMethod(ColorStrengthMethodEnum.ColorStrengthDin, LiteralsResx.Delta_ColorStrengthDIN),
                new StrengthMethod(ColorStrengthMethodEnum.ColorStrengthColorDepth, LiteralsResx.Delta_ColorStrengthGall),
                new StrengthMethod(ColorStrengthMethodEnum.ColorStrengthRalletec, LiteralsResx.Delta_ColorStrengthRALLETEC),
                new StrengthMethod(ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl, LiteralsResx.Delta_ColorStrengthLambdaMax),
                new StrengthMethod(ColorStrengthMethodEnum.ColorStrengthUserSwl, LiteralsResx.Delta_ColorStrengthLambdaUser),
                new StrengthMethod(ColorStrengthMethodEnum.ColorStrengthX, LiteralsResx.Delta_ColorStrengthX),
                new StrengthMethod(ColorStrengthMethodEnum.ColorStrengthY, LiteralsResx.Delta_ColorStrengthY),
                new StrengthMethod(ColorStrengthMethodEnum.ColorStrengthZ, LiteralsResx.Delta_ColorStrengthZ),
                new StrengthMethod(ColorStrengthMethodEnum.ColorStrengthSum, LiteralsResx.Delta_ColorStrengthSUM),
                new StrengthMethod(ColorStrengthMethodEnum.ColorStrengthWsum, LiteralsResx.Delta_ColorStrengthWSUM)
            };
        }

        /// <summary>
        /// A plain int with no fallback, so 0 stays 0. This differs from
        /// ParametersStrengthLambdaUser, where null falls back to 550.
        /// </summary>
        public int UserWaveLength { get; set; }
        public ColorStrengthMethodEnum Method { get; set; }
        public bool DoSaundersonCorrection { get; set; }
        /// <summary>
        /// Illuminant and observer the strength is computed under; null uses those of the
        /// evaluation condition.
        /// </summary>
        public StdIlluminant? IlluminantToUse { get; set; }
        /// <summary>
        /// Null means no observer override, as described for IlluminantToUse.
        /// </summary>
        public StdObserver? ObserverToUse { get; set; }
        public Guid AttributeTypeOid => AttributeType.Strength.AttributeOid;
        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            return ("");
        }

        public string ToReadableContent()
        {
            var format = LiteralsResx.StrengthMethod0;
            return ToReadableContent(format, System.Globalization.CultureInfo.CurrentCulture);
        }

        public string ToReadableContent(string format, IFormatProvider provider)
        {
            // First throws InvalidOperationException when no entry matches Method. For example,
            // ColorStrengthY yields the Delta_ColorStrengthY text as {0}.
            var methodName = Modes.First(x => x.StrengthMeth == Method).Name;
            return string.Format(provider, format, methodName);
        }

        /// <summary>
        /// Pairs a strength method value with its display name. Both are fixed at construction.
        /// </summary>
        public class StrengthMethod
        {
            public StrengthMethod(ColorStrengthMethodEnum strenghtMethod, string name)
            {
                StrengthMeth = strenghtMethod;
                Name = name;
            }

            public ColorStrengthMethodEnum StrengthMeth { get; }
            public string Name { get; }
        }
    }
}
