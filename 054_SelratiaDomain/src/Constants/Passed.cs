/*
 * Models pass/fail results as six fixed instances, each carrying a PassedEnum code, an
 * untranslated name, a translucent highlight color and a delegate for the localized name. The
 * color fields are initialized first because the instances and the ColorCorr map capture their
 * values. ALL_CODES and OVERRIDE_CODES come after the instances for the same reason. GetPassed
 * turns an integer code back into an instance, Max combines two results by a fixed priority, and
 * CompareTo orders results by numeric code.
 */
using System;
using System.Collections.Generic;

using Selratia.Domain.Interfaces.Biz;
using Selratia.Localization.Abstractions;
using Selratia.Framework.Abstractions;

namespace Selratia.Domain.Constants
{
    public class Passed : IPassed, IComparable
    {
        #region Colors

        public static SelratiaColor UNDEFINED_COLOR = SelratiaColor.White;
        public static SelratiaColor PASSED_COLOR = SelratiaColor.FromArgb(75, SelratiaColor.LightGreen);
        public static SelratiaColor FAILED_COLOR = SelratiaColor.FromArgb(75, SelratiaColor.Red);
        public static SelratiaColor BORDERLINE_COLOR = SelratiaColor.FromArgb(75, SelratiaColor.Orange);

        public static SelratiaColor PASSED_COLOR_OPAQUE = SelratiaColor.FromArgb(215, 243, 221);
        public static SelratiaColor FAILED_COLOR_OPAQUE = SelratiaColor.FromArgb(248, 173, 179);
        public static SelratiaColor BORDERLINE_COLOR_OPAQUE = SelratiaColor.FromArgb(255, 229, 180);

        /// <summary>
        /// Maps each translucent status color to its opaque counterpart for ColorOpaque. It is
        /// built from the field values at class initialization. UNDEFINED_COLOR has no entry, so
        /// ColorOpaque for UNDEFINED returns white itself.
        /// </summary>
        private static readonly Dictionary<SelratiaColor, SelratiaColor> ColorCorr = new()
        {
            { PASSED_COLOR, PASSED_COLOR_OPAQUE },
            { FAILED_COLOR, FAILED_COLOR_OPAQUE },
            { BORDERLINE_COLOR, BORDERLINE_COLOR_OPAQUE }
        };

        #endregion


        public static readonly IPassed UNDEFINED = new Passed(
            PassedEnum.Undefined, 
            name: "-",
            UNDEFINED_COLOR,
            () => LiteralsResx.Passed__Undefined);

        public static readonly IPassed PASSED = new Passed(
            PassedEnum.Passed, 
            name: "PASSED",
            PASSED_COLOR, 
            () => LiteralsResx.Passed__Passed);

        public static readonly IPassed FAILED = new Passed(
            PassedEnum.Failed, 
            name: "FAILED",
            FAILED_COLOR, 
            () => LiteralsResx.Passed__Failed);

        public static readonly IPassed BORDERLINE = new Passed(
            PassedEnum.Border,
            name: "BORDERLINE",
            BORDERLINE_COLOR,
            () => LiteralsResx.Passed__Borderline);

        /// <summary>
        /// The override entries share name, color and localized text with PASSED and FAILED and
        /// differ only in their code, so only Code or CodeEnum tells them apart.
        /// </summary>
        public static readonly IPassed OVERRIDE_PASSED = new Passed(
            PassedEnum.Passed_Override,
            name: "PASSED",
            PASSED_COLOR,
            () => LiteralsResx.Passed__Passed);

        public static readonly IPassed OVERRIDE_FAILED = new Passed(
            PassedEnum.Failed_Override,
            name: "FAILED",
            FAILED_COLOR,
            () => LiteralsResx.Passed__Failed);

        public static readonly IPassed[] ALL_CODES = [UNDEFINED, PASSED, FAILED, BORDERLINE, OVERRIDE_PASSED, OVERRIDE_FAILED];
        public static readonly IPassed[] OVERRIDE_CODES = [UNDEFINED, OVERRIDE_PASSED, OVERRIDE_FAILED];


        private readonly PassedEnum code;
        private readonly string name;
        private readonly SelratiaColor color;


        private Passed(
            PassedEnum code, 
            string name, 
            SelratiaColor color,
            Func<string> literalsDelegate)
        {
            this.code = code;
            this.name = name;
            this.color = color;
            this.LiteralsDelegate = literalsDelegate;
        }


        #region Methods

        /// <summary>
        /// Linear search over ALL_CODES. A code that matches none of the six instances throws
        /// ApplicationException, so despite the nullable return type, no null is returned.
        /// </summary>
        public static IPassed? GetPassed(int code)
        {
            foreach (IPassed c in ALL_CODES)
            {
                if (c.Code == code)
                {
                    return c;
                }
            }

            throw new ApplicationException("No passed/failed entry defined for code: " + code);
        }

        #endregion

        #region Properties
        public int Code => (int)this.code;

        public PassedEnum CodeEnum => this.code;
        
        /// <summary>
        /// Localized on each read, whereas NameUntranslated returns the fixed name given to the
        /// constructor.
        /// </summary>
        public string Name => this.LiteralsDelegate.Invoke();

        private Func<string> LiteralsDelegate { get; }

        public string NameUntranslated => this.name;

        public SelratiaColor Color => this.color;

        public SelratiaColor ColorOpaque => ColorCorr.TryGetValue(this.color, out SelratiaColor opaque) ? opaque : this.color;

        #endregion


        #region ToString (should only be used for UI display)

        public override string ToString()
        {
            return this.Name;
        }

        #endregion


        #region Comparison

        /// <summary>
        /// Priority from highest to lowest: OVERRIDE_FAILED, OVERRIDE_PASSED, FAILED, BORDERLINE,
        /// PASSED, UNDEFINED. The == compares IPassed references, which works because Passed
        /// instances are only created as these static fields. Example: Max(BORDERLINE,
        /// OVERRIDE_PASSED) returns OVERRIDE_PASSED, and Max(FAILED, PASSED) returns FAILED. When
        /// neither argument is one of these instances, the result is UNDEFINED.
        /// </summary>
        public static IPassed Max(IPassed p1, IPassed p2)
        {
            if (p1 == OVERRIDE_FAILED || p2 == OVERRIDE_FAILED)
                return OVERRIDE_FAILED;
            
            if (p1 == OVERRIDE_PASSED || p2 == OVERRIDE_PASSED)
                return OVERRIDE_PASSED;

            if (p1 == FAILED || p2 == FAILED)
                return FAILED;
        
            if (p1 == BORDERLINE || p2 == BORDERLINE)
                return BORDERLINE;
        
            if (p1 == PASSED || p2 == PASSED)
                return PASSED;
        
            return UNDEFINED;
        }


        /// <see cref="IComparable.CompareTo"/>
        public int CompareTo(object? obj)
        {
            // The difference of the two codes gives a negative, zero or positive order. Null sorts
            // as less-than (-1), and an object that is not a Passed makes the cast throw
            // InvalidCastException.
            if (obj != null)         
            {
                return this.Code - ((Passed)obj).Code;
            }

            return -1;
        }

        #endregion
    }
}
