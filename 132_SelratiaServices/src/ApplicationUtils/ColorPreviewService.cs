/*
 * Rewrites color preview strings made of groups separated by ';' with values separated by ','.
 */
using Selratia.Domain.Interfaces.Services;
using System;

namespace Selratia.Services.ApplicationUtils
{
  public class ColorPreviewService : IColorPreviewService
  {
    public string Invert(string coloPreview)
    {
      if (String.IsNullOrWhiteSpace(coloPreview))
      {
        return coloPreview;
      }


      // The backslash serves as a temporary placeholder so that the two separators can swap
      // without colliding: "a,b;c" becomes "a,b\c", then "a;b\c", then "a;b,c".
      return coloPreview.Replace(';', '\\').Replace(',', ';').Replace('\\', ',');
    }

    public string RemoveOverblackPreview(string colorPreview)
    {
      if (String.IsNullOrWhiteSpace(colorPreview))
      {
        // Blank input gives "" here, whereas Invert returns blank input unchanged. Otherwise only
        // the text before the first ';' is kept.
        return "";
      }

      string[] parts = colorPreview.Split(';');
      if (parts.Length == 0)
      {
        return "";
      }

      string returnString = parts[0];

      return returnString;
    }
  }
}
