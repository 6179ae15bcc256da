using System;
using System.Drawing;

namespace RenvaVik.Functions
{
    /// <summary>
    /// Operacje na kolorze w przestrzeni HSB (barwa, nasycenie, jasność)
    /// </summary>
    public class HSBColor
    {
        /// <summary>
        /// Przesuwa jasność koloru o Shift na skali 0-255 (z obcięciem do tej skali); barwa, nasycenie i alfa zostają.
        /// </summary>
        public static Color ShiftBrighness(Color c, float Shift)
        {
            float max = Math.Max(c.R, Math.Max(c.G, c.B));
            float brightness = Math.Max(0f, Math.Min(255f, max + Shift));

            if (max == 0)
                return Color.FromArgb(c.A, (int)brightness, (int)brightness, (int)brightness);

            // Scaling every channel alike keeps their ratios, so hue and saturation stay.
            float scale = brightness / max;
            return Color.FromArgb(c.A, (int)Math.Round(c.R * scale), (int)Math.Round(c.G * scale), (int)Math.Round(c.B * scale));
        }
    }
}
