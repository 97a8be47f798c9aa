// Stand-in for hidden strings: the original library read these strings (the cache file's element
// names and separator, a coordinate format, a default photo id) through an obfuscated accessor
// backed by the encrypted table that a.cs decodes. Nothing is decoded here; each id gives a fixed
// placeholder made from the id, usable as an XML element name and inside a file name.
using System.Globalization;

internal static class c
{
    internal static string ar(int id)
    {
        return "c_ar_" + id.ToString(CultureInfo.InvariantCulture);
    }
}
