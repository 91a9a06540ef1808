using System.Drawing;
using DevExpress.XtraEditors;
using Selratia.BusinessObject;
using Selratia.Localization.Abstractions;

namespace Selratia.EditSample
{
	/// <summary>
	/// The caption row above the LimitSubControls of the limits page: one caption per field block,
	/// in the blocks' order (lower limit, inner lower, inner upper, upper limit) and at the blocks'
	/// places. The inner captions show only while the limit uses explicit inner limits; the upper
	/// caption then moves left by two blocks, as the fields below it do.
	/// </summary>
	public class LimitSubControlsHeader : XtraUserControl
	{
		private static readonly Literals Lit = Literals.Instance;

		private readonly LabelControl labelLower;
		private readonly LabelControl labelInnerLower;
		private readonly LabelControl labelInnerUpper;
		private readonly LabelControl labelUpper;

		public LimitSubControlsHeader(LimitImpl limit)
		{
			labelLower = CreateLabel("labelLower", Lit.GetLiteral("LOWER_LIMIT"), 0);
			labelInnerLower = CreateLabel("labelInnerLower", Lit.GetLiteral("INNER_LOWER_LIMIT"), 1);
			labelInnerUpper = CreateLabel("labelInnerUpper", Lit.GetLiteral("INNER_UPPER_LIMIT"), 2);
			labelUpper = CreateLabel("labelUpper", Lit.GetLiteral("UPPER_LIMIT"), 3);
			Name = "LimitSubControlsHeader";
			Height = 20;
			Width = BlockX(4);
			if (limit != null)
			{
				ShowHideInnerLimitTextFields(limit);
			}
		}

		/// <summary>
		/// Shows the inner captions only when the limit uses explicit inner limits.
		/// </summary>
		public void ShowHideInnerLimitTextFields(LimitImpl limit)
		{
			bool visible = limit.UseExplicitInnerLimits;
			labelInnerLower.Visible = visible;
			labelInnerUpper.Visible = visible;
			labelUpper.Left = BlockX(visible ? 3 : 1);
		}

		/// <summary>
		/// Left edge of field block <paramref name="block"/>, as LimitSubControl lays its fields out:
		/// after the attribute label, blocks of FieldWidthDefault separated by XGapDefault.
		/// </summary>
		private static int BlockX(int block)
		{
			return LimitSubControl.LabelStartXDefault + LimitSubControl.LabelWidthDefault + LimitSubControl.XGapDefault +
			       block * (LimitSubControl.FieldWidthDefault + LimitSubControl.XGapDefault);
		}

		private LabelControl CreateLabel(string name, string text, int block)
		{
			LabelControl label = new LabelControl();
			label.Name = name;
			label.Text = text;
			label.AutoSizeMode = LabelAutoSizeMode.None;
			label.SetBounds(BlockX(block), 3, LimitSubControl.FieldWidthDefault, 16);
			Controls.Add(label);
			return label;
		}
	}
}
