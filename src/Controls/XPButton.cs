/*
 * Adds a standard WinForms Button subclass with three Appearance properties: an image offset, a
 * shape and a style, each from a one-value nested enum.
 */
using System.ComponentModel;
using System.Drawing;

namespace RenvaVik.Controls
{
    public class emunType
    {
        public enum BtnShape
        {
            Rectangle
        }

        public enum XPStyle
        {
            Default
        }
    }

    /// <summary>
    /// Przycisk okien dialogowych biblioteki: prostokątny, w stylu domyślnym
    /// </summary>
    public class XPButton : System.Windows.Forms.Button
    {
        [Category("Appearance")]
        [Description("Przesunięcie obrazu przycisku")]
        public Point AdjustImageLocation { get; set; }

        /// <summary>
        /// Rectangle is both the enum's zero value and the declared default, so a new button
        /// already holds it.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(emunType.BtnShape.Rectangle)]
        public emunType.BtnShape BtnShape { get; set; }

        [Category("Appearance")]
        [DefaultValue(emunType.XPStyle.Default)]
        public emunType.XPStyle BtnStyle { get; set; }
    }
}
