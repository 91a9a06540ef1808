// Stand-in written for this project for DevExpress (DevExpress.XtraLayout.Utils): the visibility
// of a layout item.
namespace DevExpress.XtraLayout.Utils;

public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
