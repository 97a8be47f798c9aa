/*
 * Declares an unsafe per-pixel callback that takes a raw pixel pointer and float values.
 */
using System.Runtime.CompilerServices;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
    public unsafe delegate void CustomRendererHandler(byte* pixel, params float[] values);
}
