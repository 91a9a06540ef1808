/*
 * Holds one translated text for a property enumeration in one language. It refers to the
 * enumeration only by its Guid, not by a navigation reference.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Abstractions.Interfaces;
using System;

namespace Selratia.Domain.DbEntities.SystemManagement
{
    public class PropertyEnumerationTranslation : ModelBase, IDeletable
    {

        private Guid propertyEnumerationOid;
        private string languageCode;
        private string translationText;

        [ModelProperty(PropertyAlias = "PrEnOi")]
        public Guid PropertyEnumerationOid
        {
            get { return propertyEnumerationOid; }
            set { SetValuePersistent(ref propertyEnumerationOid, value, nameof(PropertyEnumerationOid)); }
        }

        [ModelProperty(PropertyAlias = "LaCo")]
        public string LanguageCode
        {
            get { return languageCode; }
            set { SetValuePersistent(ref languageCode, value, nameof(LanguageCode)); }
        }

        [ModelProperty(PropertyAlias = "TrTe")]
        public string TranslationText
        {
            get { return translationText; }
            set { SetValuePersistent(ref translationText, value, nameof(TranslationText)); }
        }

        /// <summary>
        /// Marks the row for deletion by setting TrackingState directly, without going through
        /// SetValuePersistent; this is the IDeletable entry point.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }

        /// <summary>
        /// Copies only the enumeration's Oid into the key. A null argument throws
        /// NullReferenceException before anything is written.
        /// </summary>
        public void SetPropertyEnumeration(PropertyEnumeration newPropertyEnumeration)
        {
            PropertyEnumerationOid = newPropertyEnumeration.Oid;
        }
    }
}
