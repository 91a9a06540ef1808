// Stand-in written for this project for DevExpress (DevExpress.Drawing.Printing): paper kinds.
namespace DevExpress.Drawing.Printing;

public enum DXPaperKind { Custom = 0, Letter = 1, A3 = 8, A4 = 9, A5 = 11 }
