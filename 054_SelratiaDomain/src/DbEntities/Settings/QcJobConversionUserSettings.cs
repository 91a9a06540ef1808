/*
 * Conversion settings: a string-to-string property type map, created lazily so it never reads
 * null, and an optional template Guid.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.DbEntities.Settings
{
    public class QcJobConversionUserSettings
    {
        private Dictionary<string, string> qcJobToColorQualityPropertyTypeMap;
        /// <summary>
        /// Unlike most of the settings classes here, nothing in this class carries a ModelProperty
        /// attribute.
        /// </summary>
        public Dictionary<string, string> QcJobToColorQualityPropertyTypeMap
        {
            get => qcJobToColorQualityPropertyTypeMap ?? (qcJobToColorQualityPropertyTypeMap = new Dictionary<string, string>());
            set => qcJobToColorQualityPropertyTypeMap = value;
        }

        private Guid? colorQualityTemplateOid;
        public Guid? ColorQualityTemplateOid
        {
            get => colorQualityTemplateOid;
            set => colorQualityTemplateOid = value;
        }
    }
}
