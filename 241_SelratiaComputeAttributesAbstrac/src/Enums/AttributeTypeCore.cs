/*
 * Registers every constructed attribute type in the static AllAttributes registry keyed by its
 * Guid, which TryGetFromAttributeOid later searches; display name and tooltip come from delegates.
 */
using Selratia.Compute.Abstractions.Constants;
using System;

namespace Selratia.Compute.Attributes.Abstractions.Enums
{
    public partial class AttributeTypeCore
    {
        private AttributeTypeCore(Guid attributeOid, TechnicalNorm technicalNorm, Func<string>? displayNameDelegate = null, Func<string>? toolTipDelegate = null)
        {
            try
            {
                AttributeOid = attributeOid;
                Norm = technicalNorm;

                // With no delegate supplied, name and tooltip fall back to the Guid's string form.
                DisplayNameDelegate = displayNameDelegate ?? (() => AttributeOid.ToString());
                ToolTipDelegate = toolTipDelegate ?? (() => AttributeOid.ToString());


                // A repeated Guid throws before registering, so the first instance stays
                // registered; the catch below wraps it with the oid.
                if(AllAttributes.ContainsKey(AttributeOid))
                {
                    throw new Exception($"Duplicate Oid: '{AttributeOid}'");
                }

                AllAttributes.Add(AttributeOid, this);
            }
            catch (Exception ex)
            {
                throw new Exception($"Exception while tying to create AttributeTypeCore for oid '{AttributeOid}'", ex);
            }
        }

        public Guid AttributeOid { get; }


        private Func<string> DisplayNameDelegate { get; }
        /// <summary>
        /// The delegate runs on every read, so the text can differ between calls.
        /// </summary>
        public string DisplayName => DisplayNameDelegate.Invoke();

        private Func<string> ToolTipDelegate { get; }
        public string ToolTip => ToolTipDelegate.Invoke();

        public TechnicalNorm Norm { get; }


        public override string ToString()
        {
            return AttributeOid.ToString();
        }

        public static bool TryGetFromAttributeOid(Guid attributeOid, out AttributeTypeCore attributeTypeCore)
        {
            // Gives false and a null instance when no type has that Guid.
            return AllAttributes.TryGetValue(attributeOid, out attributeTypeCore);
        }
    }
}
