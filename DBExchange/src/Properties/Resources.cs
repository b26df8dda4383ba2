using System.Drawing;

namespace DBExchange.Properties
{
    /// <summary>
    /// Named resources of the program; the two info pictures are blank placeholders.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Name of the card tab of the main window.
        /// </summary>
        internal static string lst111 => "tabCard";

        internal static Bitmap LoadBitmap07() => new Bitmap(16, 16);

        internal static Bitmap LoadBitmap08() => new Bitmap(16, 16);
    }
}
