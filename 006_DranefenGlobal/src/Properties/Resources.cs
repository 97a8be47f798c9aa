using System.Drawing;
using System.Resources;

namespace Dranefen.Properties
{
    /// <summary>
    /// Pictures of the Global assembly, read from its embedded Dranefen.Properties.Resources
    /// (Resources.resx; the art is the blank placeholder).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Dranefen.Properties.Resources", typeof(Resources).Assembly);
                return resourceManager;
            }
        }

        internal static Bitmap ExtractorIconStub1 { get { return (Bitmap)ResourceManager.GetObject("ExtractorIconStub1"); } }
        internal static Bitmap ExtractorIconStub2 { get { return (Bitmap)ResourceManager.GetObject("ExtractorIconStub2"); } }
        internal static Bitmap ExtractorIconStub3 { get { return (Bitmap)ResourceManager.GetObject("ExtractorIconStub3"); } }
        internal static Bitmap ExtractorIconStub4 { get { return (Bitmap)ResourceManager.GetObject("ExtractorIconStub4"); } }
        internal static Bitmap TwitterLogo { get { return (Bitmap)ResourceManager.GetObject("TwitterLogo"); } }
        internal static Bitmap FacebookLogo { get { return (Bitmap)ResourceManager.GetObject("FacebookLogo"); } }
    }
}
