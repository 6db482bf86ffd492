/*
 * Converts a packed 32-bit color number into a Color, and lets callers fall back to a default when
 * the number means transparent.
 */
using System;
using System.Drawing;

namespace Dalnovio.Common.Utils
{
    public class ConversorCorDelphi
    {
      public static Color DelphiColorToColor(UInt32 delphiColor)
      {
        switch ((delphiColor >> 24) & 0xFF)
        {
          case 1:
          case 0x80:
          case 0xFF:
            return Color.Transparent;
          default:
          {
            var alpha = (delphiColor & 0xFF);
            var blue = (int)((delphiColor >> 8) & 0xFF);
            var red = (int)((delphiColor >> 16) & 0xFF);
            // The lowest byte goes to red, the next to green and the third to blue, so 0x00FF0000
            // yields pure blue.
            return Color.FromArgb(
                (int)alpha,
                blue,
                red);
          }
        }
      }

      public static Color SetarCorDoDelphiEmColor (Color defaultCor, int delphiColor)
      {
            // A negative int such as -1 casts to 0xFFFFFFFF, whose high byte is 0xFF, so
            // defaultCor is returned.
            Color corQueVeioDoDelphi = DelphiColorToColor((UInt32)delphiColor);
            if (corQueVeioDoDelphi != Color.Transparent)
            {
                return (corQueVeioDoDelphi);
            }
            return defaultCor;
      }
    }
}
