using System;
using System.IO;
using System.Linq;

namespace Scanning
{
    internal static class PageUtils
    {
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".svg", ".webp", ".ico", ".tif", ".tiff" };

        /// <summary>
        /// True when the address path ends in an image file extension.
        /// </summary>
        public static bool IsImage(string url)
        {
            var uri = WebHelper.ParseUriOrNull(url);
            var extension = Path.GetExtension(uri != null ? uri.AbsolutePath : url ?? string.Empty);
            return ImageExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase);
        }
    }
}
