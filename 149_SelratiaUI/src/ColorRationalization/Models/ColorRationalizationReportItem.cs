/*
 * Holds one bindable report row that pairs an original color standard with a replacement standard.
 * Each side has an id, a preview and a name. The row also carries the designs that use the
 * original as one comma-separated string, and the color difference between the two standards.
 * Every property except Oid is set through SetValue.
 */
using Selratia.Domain.Abstractions.Interfaces;
using ObriLin.Core.Node;

namespace Selratia.Ui.ColorRationalization.Models
{
    public class ColorRationalizationReportItem: RamphastosObject, IEntity<Guid>, IHasReadableOid<Guid>
    {
        /// <summary>
        /// Fields come in pairs of original and replacement standard; each backs the matching
        /// property below.
        /// </summary>
        private Guid oidOfOriginalStandard;

        private string colorPreviewOfOriginalStandard;

        private string nameOfOriginalStandard;

        /// <summary>
        /// One CSV string rather than a list, so it is shown as text as it stands.
        /// </summary>
        private string designsContainingTheOriginalStandardAsCsv;

        private Guid oidOfReplacementStandard;

        private string colorPreviewOfReplacementStandard;

        private string nameOfReplacementStandard;

        /// <summary>
        /// Nullable, so a row can exist with no color difference value.
        /// </summary>
        private double? deltaEOriginalToReplacementStandard;

        /// <summary>
        /// A plain auto-property, so unlike every other property here it does not go through
        /// SetValue.
        /// </summary>
        public Guid Oid { get; set; }

        public Guid OidOfOriginalStandard
        {
            get => this.oidOfOriginalStandard;
            set => this.SetValue(ref this.oidOfOriginalStandard, value);
        }

        public string ColorPreviewOfOriginalStandard
        {
            get => this.colorPreviewOfOriginalStandard;
            set => this.SetValue(ref this.colorPreviewOfOriginalStandard, value);
        }

        public string NameOfOriginalStandard
        {
            get => this.nameOfOriginalStandard;
            set => this.SetValue(ref this.nameOfOriginalStandard, value);
        }

        public string DesignsContainingTheOriginalStandardAsCsv
        {
            get => this.designsContainingTheOriginalStandardAsCsv;
            set => this.SetValue(ref this.designsContainingTheOriginalStandardAsCsv, value);
        }

        public Guid OidOfReplacementStandard
        {
            get => this.oidOfReplacementStandard;
            set => this.SetValue(ref this.oidOfReplacementStandard, value);
        }

        public string ColorPreviewOfReplacementStandard
        {
            get => this.colorPreviewOfReplacementStandard;
            set => this.SetValue(ref this.colorPreviewOfReplacementStandard, value);
        }

        public string NameOfReplacementStandard
        {
            get => this.nameOfReplacementStandard;
            set => this.SetValue(ref this.nameOfReplacementStandard, value);
        }

        /// <summary>
        /// Delta E is the usual color-difference metric; null means no value was set.
        /// </summary>
        public double? DeltaEOriginalToReplacementStandard
        {
            get => this.deltaEOriginalToReplacementStandard;
            set => this.SetValue(ref this.deltaEOriginalToReplacementStandard, value);
        }
    }
}
