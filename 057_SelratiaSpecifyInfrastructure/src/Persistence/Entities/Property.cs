/*
 * Stores one value for a record as text in PropertyValue. PropertyTypeId names the PropertyType,
 * whose row also carries DataType, MinValue, MaxValue, RegEx and Mandatory.
 */
using System;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    public class Property
    {
        public Guid PropertyOid { get; set; }

        public string PropertyTypeId { get; set; }

        public Guid RecordOid { get; set; }

        public int? RecordSequence { get; set; }

        public string PropertyValue { get; set; }

        public Guid? ColorQualityOid { get; set; }

        public Guid? JobMeasurementOid { get; set; }


        #region Associations

        public virtual Sample? Sample { get; set; }

        public virtual PropertyType? PropertyType { get; set; }
        #endregion
    }
}
