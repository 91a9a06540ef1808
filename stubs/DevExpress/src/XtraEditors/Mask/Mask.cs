// Stand-in written for this project for DevExpress (DevExpress.XtraEditors.Mask): the kinds of
// input mask.
namespace DevExpress.XtraEditors.Mask;

public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime, DateTimeAdvancingCaret, Custom }
