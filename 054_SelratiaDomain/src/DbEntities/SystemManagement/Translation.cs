/*
 * Holds one translated text in one language under a string key. SetPropertyType can fill the key
 * from a custom property type's id.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.DbEntities.SystemManagement
{
    public class Translation : ModelBase
    {
        private string languageCode;
        /// <summary>
        /// A plain string key with no navigation to another entity.
        /// </summary>
        private string translationKey;
        private string translationText;

        [ModelProperty(PropertyAlias = "LaCo")]
        public string LanguageCode
        {
            get { return languageCode; }
            set { SetValuePersistent(ref languageCode, value, nameof(LanguageCode)); }
        }

        [ModelProperty(PropertyAlias = "TrKe")]
        public string TranslationKey
        {
            get { return translationKey; }
            set { SetValuePersistent(ref translationKey, value, nameof(TranslationKey)); }
        }

        [ModelProperty(PropertyAlias = "TrTe")]
        public string TranslationText
        {
            get { return translationText; }
            set { SetValuePersistent(ref translationText, value, nameof(TranslationText)); }
        }

        /// <summary>
        /// Sets TrackingState to Deleted directly instead of going through a property setter.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
        }

        /// <summary>
        /// sets TranslationKey to the PropertyTypeId of the given PropertyType
        /// </summary>
        public void SetPropertyType(PropertyType newPropertyType)
        {
            // A null argument throws NullReferenceException before TranslationKey is written.
            TranslationKey = newPropertyType.PropertyTypeId;
        }
    }
}
