/*
 * Picks an HTML hex color for position index out of nrColors. It turns an angle into three
 * channels using cosines shifted by +2.1 and -2.1 radians, scaled by saturation. More than four
 * colors use StarColor; four or fewer use RingColor.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.ApplicationUtils
{
  public class DistinctiveColorService : IDistinctiveColorService
  {
    public string DistinctiveColor(int index, int nrColors, int saturation = 240)
    {
      string resultRgb;
      if (nrColors > 4)
      {
        resultRgb = StarColor(index, nrColors, saturation);
      }
      else
      {
        resultRgb = RingColor(index, nrColors, saturation);
      }

      return resultRgb;
    }


    public string StarColor(int index, int nrColors, int saturation = 240)
    {
      // An even count is raised to the next odd number, for example 6 becomes 7. Odd indices get π
      // added, so consecutive indices land on roughly opposite sides of the circle: with n=7,
      // index 1 gives π/7+π and index 2 gives 2π/7.
      if (nrColors % 2 == 0) { nrColors++; }
      int l = saturation;
      double angle = Math.PI * index / nrColors + (index % 2) * Math.PI;
      int r = (int)(l * (0.5 + Math.Cos(angle) / 2.0));
      int g = (int)(l * (0.5 + Math.Cos(angle + 2.1) / 2.0));
      int b = (int)(l * (0.5 + Math.Cos(angle - 2.1) / 2.0));

      var hexColor = SelratiaColor.FromArgb(r, g, b).ToHtml();

      return hexColor;
    }

    public string RingColor(int index, int nrColors, int saturation = 240)
    {
      int l = saturation;
      // Indices are spaced evenly around the full circle. With n=4 and index 0 the angle is 0,
      // giving r=240 and g=b=(int)(240·(0.5+cos(2.1)/2))=59, so the color is (240,59,59).
      double angle = 2 * Math.PI * index / nrColors;
      // Each channel lies between 0 and saturation, because 0.5+cos/2 always falls within 0..1.
      int r = (int)(l * (0.5 + Math.Cos(angle) / 2.0));
      int g = (int)(l * (0.5 + Math.Cos(angle + 2.1) / 2.0));
      int b = (int)(l * (0.5 + Math.Cos(angle - 2.1) / 2.0));

      var hexColor = SelratiaColor.FromArgb(r, g, b).ToHtml();

      return hexColor;
    }
  }
}
