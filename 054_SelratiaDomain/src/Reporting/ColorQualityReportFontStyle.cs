/*
 * Combinable font flags, one bit per style, with Regular as zero; Bold|Underline is 0b0101.
 */
using System;

namespace Selratia.Domain.Reporting;
 
[Flags]
public enum ColorQualityReportFontStyle
{
    Regular = 0b0000,
    Bold = 0b0001,
    Italic = 0b0010,
    Underline = 0b0100,
    Strikeout = 0b1000
}
