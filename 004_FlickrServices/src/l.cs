// Stand-in for a hidden value: the string decoder in a.cs mixes this tick count into its key. The
// decoder is not used (see c.cs), and this returns the plain tick count without any key material.
using System;

internal static class l
{
    internal static long cu()
    {
        return Environment.TickCount;
    }
}
