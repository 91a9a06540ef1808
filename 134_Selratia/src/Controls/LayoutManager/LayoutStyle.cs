namespace Selratia.Controls.LayoutManager
{
	/// <summary>
	/// How a FlowLayoutPanelControl places its controls.
	/// </summary>
	public enum LayoutStyle
	{
		/// <summary>In rows, left to right, wrapping at the parent's width.</summary>
		FlowLayout,

		/// <summary>One below the other, each at the left edge.</summary>
		VerticalLayout,
	}
}
