/*
 * Builds the two-level category tree used to pick attributes. It starts from a fixed list of
 * parent tags, each with its child tags, then keeps only children that at least one visible
 * attribute carries together with the parent tag. Visible means allowed for the user and job type
 * and not in the hidden set. Afterwards, roots without children are dropped, except the custom
 * properties root.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Collections;
using static Selratia.Domain.Constants.AttributeTag;

namespace Selratia.Ui.Widgets.AttributeSelection
{
    /// <summary>
    /// Holds no state. Each call builds and returns a new tree.
    /// </summary>
    public static class AttributeSelectionSettingsTree
    {
        /// <summary>
        /// Entries in hiddenAttributesSet are compared with attribute ids. An empty set hides
        /// nothing beyond what the user and job type already exclude.
        /// </summary>
        public static List<AttributeSelectionSettingsAttributeTagItem> CreateTagTree(ClaimsPrincipal claimsPrincipal, JobType jobType, HashSet<string> hiddenAttributesSet)
        {
            // create default tree
            var attributeTagItemRoot = new List<AttributeSelectionSettingsAttributeTagItem>();

            // Root and child order here is the display order. Some child tags, such as Lab, Delta,
            // NoDelta, Scale and Din99, appear under several parents. Because a child is kept only
            // together with its parent tag, the same child can survive under one parent and be
            // removed under another.
            attributeTagItemRoot.AddRange(new[]
            {
                new AttributeSelectionSettingsAttributeTagItem(ColorCoordinate, new List<AttributeSelectionSettingsAttributeTagItem>
                {
                    new AttributeSelectionSettingsAttributeTagItem(Lab),
                    new AttributeSelectionSettingsAttributeTagItem(Xyz),
                    new AttributeSelectionSettingsAttributeTagItem(Hunter),
                    new AttributeSelectionSettingsAttributeTagItem(Rgb),
                    new AttributeSelectionSettingsAttributeTagItem(ColorInconstancy),
                    new AttributeSelectionSettingsAttributeTagItem(OverBlack),
                    new AttributeSelectionSettingsAttributeTagItem(SpectralStandard),
                    new AttributeSelectionSettingsAttributeTagItem(Din99)
                }),
                new AttributeSelectionSettingsAttributeTagItem(ColorDifference, new List<AttributeSelectionSettingsAttributeTagItem>
                {
                    new AttributeSelectionSettingsAttributeTagItem(Lab),
                    new AttributeSelectionSettingsAttributeTagItem(Xyz),
                    new AttributeSelectionSettingsAttributeTagItem(Assessment),
                    new AttributeSelectionSettingsAttributeTagItem(Hunter),
                    new AttributeSelectionSettingsAttributeTagItem(Fmc2),
                    new AttributeSelectionSettingsAttributeTagItem(Cmc),
                    new AttributeSelectionSettingsAttributeTagItem(Cie94),
                    new AttributeSelectionSettingsAttributeTagItem(Din99),
                    new AttributeSelectionSettingsAttributeTagItem(Cie2000),
                    new AttributeSelectionSettingsAttributeTagItem(Metamerism),
                    new AttributeSelectionSettingsAttributeTagItem(Scale),
                    new AttributeSelectionSettingsAttributeTagItem(Automotive),
                    new AttributeSelectionSettingsAttributeTagItem(Haze)
                }),
                new AttributeSelectionSettingsAttributeTagItem(AttributeTag.Index, new List<AttributeSelectionSettingsAttributeTagItem>
                {
                    new AttributeSelectionSettingsAttributeTagItem(Yellowness),
                    new AttributeSelectionSettingsAttributeTagItem(Whiteness),
                    new AttributeSelectionSettingsAttributeTagItem(Brightness),
                    new AttributeSelectionSettingsAttributeTagItem(Scale),
                    new AttributeSelectionSettingsAttributeTagItem(Tint),
                    new AttributeSelectionSettingsAttributeTagItem(Undertone),
                    new AttributeSelectionSettingsAttributeTagItem(Verbal),
                    new AttributeSelectionSettingsAttributeTagItem(Jetness),
                    new AttributeSelectionSettingsAttributeTagItem(AttributeTag.Chroma)
                }),
                new AttributeSelectionSettingsAttributeTagItem(StrengthAndDepth, new List<AttributeSelectionSettingsAttributeTagItem>
                {
                    new AttributeSelectionSettingsAttributeTagItem(Strength),
                    new AttributeSelectionSettingsAttributeTagItem(Depth),
                    new AttributeSelectionSettingsAttributeTagItem(AttributeTag.Delta),
                    new AttributeSelectionSettingsAttributeTagItem(NoDelta),
                    new AttributeSelectionSettingsAttributeTagItem(ColorStrength),
                    new AttributeSelectionSettingsAttributeTagItem(DeltaColorStrength),
                    new AttributeSelectionSettingsAttributeTagItem(CorrectionFactor),
                    new AttributeSelectionSettingsAttributeTagItem(WhiteBaseStrength),
                    new AttributeSelectionSettingsAttributeTagItem(DeltaWhiteBaseStrength),
                    new AttributeSelectionSettingsAttributeTagItem(WhiteBaseCorrectionFactor),
                    new AttributeSelectionSettingsAttributeTagItem(External)
                }),
                new AttributeSelectionSettingsAttributeTagItem(PrintingIndustry, new List<AttributeSelectionSettingsAttributeTagItem>
                {
                    new AttributeSelectionSettingsAttributeTagItem(DotGain),
                    new AttributeSelectionSettingsAttributeTagItem(Density),
                    new AttributeSelectionSettingsAttributeTagItem(Smartmatch),
                    new AttributeSelectionSettingsAttributeTagItem(AttributeTag.Delta),
                    new AttributeSelectionSettingsAttributeTagItem(NoDelta)
                }),
                new AttributeSelectionSettingsAttributeTagItem(TransparencyContrastOpacity, new List<AttributeSelectionSettingsAttributeTagItem>
                {
                    new AttributeSelectionSettingsAttributeTagItem(Contrast),
                    new AttributeSelectionSettingsAttributeTagItem(Opacity),
                    new AttributeSelectionSettingsAttributeTagItem(Transparency),
                    new AttributeSelectionSettingsAttributeTagItem(AttributeTag.Delta),
                    new AttributeSelectionSettingsAttributeTagItem(NoDelta)
                }),
                new AttributeSelectionSettingsAttributeTagItem(Info, new List<AttributeSelectionSettingsAttributeTagItem>
                {
                    new AttributeSelectionSettingsAttributeTagItem(AttributeTag.SpectrumConditions),
                    new AttributeSelectionSettingsAttributeTagItem(JobInfo),
                    new AttributeSelectionSettingsAttributeTagItem(SampleInfo),
                    new AttributeSelectionSettingsAttributeTagItem(Texture)
                }),
                new AttributeSelectionSettingsAttributeTagItem(AttributeTag.CustomProperties, new List<AttributeSelectionSettingsAttributeTagItem>()),
                new AttributeSelectionSettingsAttributeTagItem(TargetPosition)
            });

            // This list is limited to the attribute types the user may select for this job's
            // attribute list.
            var tupleAttributeSet = AttributeType.GetOrderedAttributeTypesForUserSelection(claimsPrincipal, jobType.AttributeListEnum);
            // A set removes duplicate types before the per-child checks that follow.
            var visibleAttributeTypes = new HashSet<IAttributeType>(tupleAttributeSet.Where(i => !hiddenAttributesSet.Contains(i.GetAttributeId())));

            // maybe some tree categories are hidden - based on the order attribute list [licensed] and attribute that are hidden by the settings
            // no we remove all empty children and all empty root elements
            // => only elements with children stay in the tree 
            foreach (var parentItem in attributeTagItemRoot)
            {
                // Lab under ColorDifference survives only if some visible attribute has both the
                // Lab and ColorDifference tags. An attribute tagged only Lab keeps Lab under
                // ColorCoordinate, if it also has that tag, but not under ColorDifference.
                var visibleTags = new HashSet<AttributeTag>(parentItem.Children.Where(i => visibleAttributeTypes.Any(j => j.Tags.Contains(i.AttributeTag) && j.Tags.Contains(parentItem.AttributeTag))).Select(c => c.AttributeTag));
                // Replacing Children with a filtered copy keeps the original child order. A parent
                // with no matching children ends up with an empty collection, which the root
                // filter below then removes.
                parentItem.Children = new ImprovedObservableCollection<AttributeSelectionSettingsAttributeTagItem>(parentItem.Children.Where(i => visibleTags.Contains(i.AttributeTag)).ToList());
            }

            // except this
            attributeTagItemRoot = attributeTagItemRoot.Where(i => i.Children.Count > 0 || i.AttributeTag == AttributeTag.CustomProperties)
                .ToList();

            // The custom properties root is the only root kept with no children. It starts with an
            // empty list, so it would otherwise always be removed.
            return attributeTagItemRoot;
        }
    }
}
