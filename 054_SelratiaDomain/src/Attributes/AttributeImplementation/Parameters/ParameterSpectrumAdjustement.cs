/*
 * Stores which spectrum adjustment mode applies to the adjusted-spectrum-over-white attribute,
 * along with a list pairing every known mode with its name. It turns the chosen mode into a
 * localized description. The constructor fills the list once from
 * SpectrumAdjustmentMode.AllSpectrumAdjustmentModesList. The description looks the name up through
 * SpectrumAdjustmentMode.GetFromEnum instead, so the two paths do not depend on each other. The
 * header appendix is empty.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using System;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParameterSpectrumAdjustement : IAttributeParameters
    {
        // constructors
        public ParameterSpectrumAdjustement(SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum adjustmentMode)
        {
            AdjustmentMode = adjustmentMode;
            // Each instance gets a fresh collection, filled in the order of the static mode list.
            // Later changes to that list do not reach an existing instance.
            Modes = new ImprovedObservableCollection<MethodDescirption>();
            foreach (var element in SpectrumAdjustmentMode.AllSpectrumAdjustmentModesList)
            {
                Modes.Add(new MethodDescirption(element.ModeEnum, element.Name));
            }
        }

        /// <summary>
        /// Built by the constructor from the static mode list rather than from AdjustmentMode.
        /// Changing AdjustmentMode leaves it untouched.
        /// </summary>
        [Transient]
        public ImprovedObservableCollection<MethodDescirption> Modes { get; }

        public SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum AdjustmentMode { get; set; }

        public Guid AttributeTypeOid => AttributeType.AdjustedSpectrumOverwhite.AttributeOid;
        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            return "";
        }

        public string ToReadableContent()
        {
            var format = LiteralsResx.AdjustmentMethod0;
            return ToReadableContent(format, System.Globalization.CultureInfo.CurrentCulture);
        }

        public string ToReadableContent(string format, IFormatProvider provider)
        {
            // The name comes from the static lookup, not from Modes.
            var methodName = SpectrumAdjustmentMode.GetFromEnum(AdjustmentMode).Name;
            return string.Format(provider, format, methodName);
        }

        /// <summary>
        /// Pairs one mode value with its display name. Both are fixed at construction.
        /// </summary>
        public class MethodDescirption
        {
            public MethodDescirption(SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum adjustmentMode, string name)
            {
                AdjustmentMode = adjustmentMode;
                Name = name;
            }

            public SpectrumAdjustmentMode.SpectrumAdjustmentModeEnum AdjustmentMode { get; }
            public string Name { get; }
        }
    }
}
