using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
[GeneratedCode ("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal sealed class ImageResources2
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal ImageResources2 ()
    {
    }

    internal static ResourceManager GetResourceManager ()
    {
        if (object.ReferenceEquals (resourceManager, null))
        {
            ResourceManager manager = new ResourceManager (StringTable.GetString (-1715508917), typeof (ImageResources2).Assembly);
            resourceManager = manager;
        }
        return resourceManager;
    }

    internal static CultureInfo GetResourceCulture ()
    {
        return resourceCulture;
    }

    internal static void SetResourceCulture (CultureInfo culture)
    {
        resourceCulture = culture;
    }

    private static Bitmap GetBitmap (int nameId)
    {
        object resource = GetResourceManager ().GetObject (StringTable.GetString (nameId), resourceCulture);
        return (Bitmap) resource;
    }

    internal static Bitmap GetBitmapResource01 () { return GetBitmap (-1715508973); }
    internal static Bitmap GetBitmapResource02 () { return GetBitmap (-1715508978); }
    internal static Bitmap GetBitmapResource03 () { return GetBitmap (-1715508750); }
    internal static Bitmap GetBitmapResource04 () { return GetBitmap (-1715508768); }
    internal static Bitmap GetBitmapResource05 () { return GetBitmap (-1715508775); }
    internal static Bitmap GetBitmapResource06 () { return GetBitmap (-1715508810); }
    internal static Bitmap GetBitmapResource07 () { return GetBitmap (-1715480076); }
    internal static Bitmap GetBitmapResource08 () { return GetBitmap (-1715480090); }
    internal static Bitmap GetBitmapResource09 () { return GetBitmap (-1715508817); }
    internal static Bitmap GetBitmapResource10 () { return GetBitmap (-1715508837); }
    internal static Bitmap GetBitmapResource11 () { return GetBitmap (-1715509129); }
    internal static Bitmap GetBitmapResource12 () { return GetBitmap (-1715480114); }
    internal static Bitmap GetBitmapResource13 () { return GetBitmap (-1715480129); }
    internal static Bitmap GetBitmapResource14 () { return GetBitmap (-1715509145); }
    internal static Bitmap GetBitmapResource15 () { return GetBitmap (-1715509163); }
    internal static Bitmap GetBitmapResource16 () { return GetBitmap (-1715509184); }
    internal static Bitmap GetBitmapResource17 () { return GetBitmap (-1715509192); }
    internal static Bitmap GetBitmapResource18 () { return GetBitmap (-1715509218); }
    internal static Bitmap GetBitmapResource19 () { return GetBitmap (-1715509240); }
    internal static Bitmap GetBitmapResource20 () { return GetBitmap (-1715508998); }
    internal static Bitmap GetBitmapResource21 () { return GetBitmap (-1715509015); }
    internal static Bitmap GetBitmapResource22 () { return GetBitmap (-1715509032); }
    internal static Bitmap GetBitmapResource23 () { return GetBitmap (-1715480344); }
    internal static Bitmap GetBitmapResource24 () { return GetBitmap (-1715480384); }
    internal static Bitmap GetBitmapResource25 () { return GetBitmap (-1715480397); }
    internal static Bitmap GetBitmapResource26 () { return GetBitmap (-1715478694); }
    internal static Bitmap GetBitmapResource27 () { return GetBitmap (-1715478708); }
    internal static Bitmap GetBitmapResource28 () { return GetBitmap (-1715509066); }
    internal static Bitmap GetBitmapResource29 () { return GetBitmap (-1715509082); }
    internal static Bitmap GetBitmapResource30 () { return GetBitmap (-1715509104); }
    internal static Bitmap GetBitmapResource31 () { return GetBitmap (-1715478722); }
    internal static Bitmap GetBitmapResource32 () { return GetBitmap (-1715478569); }
    internal static Bitmap GetBitmapResource33 () { return GetBitmap (-1715509110); }
    internal static Bitmap GetBitmapResource34 () { return GetBitmap (-1715478642); }
    internal static Bitmap GetBitmapResource35 () { return GetBitmap (-1715478927); }
    internal static Bitmap GetBitmapResource36 () { return GetBitmap (-1715478940); }
    internal static Bitmap GetBitmapResource37 () { return GetBitmap (-1715478955); }
    internal static Bitmap GetBitmapResource38 () { return GetBitmap (-1715507333); }
    internal static Bitmap GetBitmapResource39 () { return GetBitmap (-1715507348); }
    internal static Bitmap GetBitmapResource40 () { return GetBitmap (-1715507363); }
    internal static Bitmap GetBitmapResource41 () { return GetBitmap (-1715507378); }
    internal static Bitmap GetBitmapResource42 () { return GetBitmap (-1715507407); }
}
