/*
 * Holds attribute parameters for the target spot color tone value attribute. Its only setting is
 * the number of decimals for the nominal value, which defaults to 2.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParameterTargetSctv : IAttributeParameters
    {
        /// <summary>
        /// Both overloads return an empty string, so these parameters contribute no readable text.
        /// </summary>
        public string ToReadableContent() => string.Empty;
        public string ToReadableContent(string format, IFormatProvider provider) => string.Empty;

      private int? numDecimalsForNominalSctv;
      /// <summary>
      /// The property getter already replaces null with 2, so through it the fallback here always
      /// gets a value.
      /// </summary>
      public int GetNumDecimalsForNominalSctvOrDefault()
      {
        return NumDecimalsForNominalSctv ?? 2;
      }
      public int? NumDecimalsForNominalSctv
      {
        // Reading a null backing field stores 2 in it. Setting null therefore makes the next read
        // return 2 again.
        get { return this.numDecimalsForNominalSctv ?? (this.numDecimalsForNominalSctv = 2) ; }
        set { this.numDecimalsForNominalSctv = value; }
      }

        /// <summary>
        /// Binds these parameters to the TargetSpotColorToneValue attribute type by its Oid.
        /// </summary>
        public Guid AttributeTypeOid => AttributeType.TargetSpotColorToneValue.AttributeOid;

        /// <summary>
        /// Returns an empty appendix for any attribute type and decimal count.
        /// </summary>
        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
      {
        return "";
      }
    }
}
