/*
 * Defines a combinable flip-direction flag set and a list of named light sources.
 */
namespace Dranefen.Plugins.Filtering
{
    /// <summary>
    /// Flags: Horizontal and Vertical combine; None (0) is no flip.
    /// </summary>
    [System.Flags]
    public enum FlipDirection
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2
    }

    /// <summary>
    /// Members are numbered in sequence from 0 to 18, so each one maps to a unique int in that
    /// range.
    /// </summary>
    public enum SourceLights
    {
        Candle = 0, W40_Tungsten = 1, W100_Tungsten = 2,
        Halogen = 3, Carbon_Arc = 4, High_Noon_Sun = 5,
        Direct_Sunlight = 6, Overcast_Sky = 7, Clear_Blue_Sky = 8,
        Warm_Fluorescent = 9, Standard_Fluorescent = 10,
        Cool_White_Fluorescent = 11, Full_Spectrum_Fluorescent = 12,
        Grow_Light_Fluorescent = 13, Black_Light_Fluorescent = 14,
        Mercury_Vapor = 15, Sodium_Vapor = 16, Metal_Halide = 17,
        High_Pressure_Sodium = 18
    }
}
