using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Dranefen.Global
{
    /// <summary>
    /// Sets the Windows desktop wallpaper (user32 SystemParametersInfo; Windows only). The image
    /// is copied as a bitmap into the temp folder, because the older desktops take only BMP, and
    /// the style goes into HKCU\Control Panel\Desktop.
    /// </summary>
    public static class Wallpaper
    {
        private const int SPI_SETDESKWALLPAPER = 20;
        private const int SPIF_UPDATEINIFILE = 0x01;
        private const int SPIF_SENDWININICHANGE = 0x02;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        public enum Style
        {
            Tiled,
            Centered,
            Stretched
        }

        public static void Set(Uri uri, Style style)
        {
            string wallpaperPath = Path.Combine(Path.GetTempPath(), "wallpaper.bmp");
            using (Image image = Image.FromFile(uri.LocalPath))
            {
                image.Save(wallpaperPath, ImageFormat.Bmp);
            }

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop"))
            {
                // WallpaperStyle 2 stretches; 0 centres, or tiles when TileWallpaper is 1.
                key.SetValue("WallpaperStyle", style == Style.Stretched ? "2" : "0");
                key.SetValue("TileWallpaper", style == Style.Tiled ? "1" : "0");
            }

            if (SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, wallpaperPath, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE) == 0)
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
