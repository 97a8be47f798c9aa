/*
 * Per-pixel blend functions for seventeen named modes. Each combines one source pixel's A, R, G
 * and B bytes into destination bytes passed by ref. Each mode also has a lazily created
 * BlendingParameters wrapper, and FromMode picks a wrapper by enum value. Every blender except
 * Dissolve first computes a per-channel mode result in place, then calls DoInterpolation. That
 * step mixes the result with the source color, weighted by the old destination alpha, and then
 * merges the two alphas. Dissolve instead takes the whole color from one pixel at random and
 * copies the source alpha, while the four HSV modes convert both pixels with ImagingHelpers and
 * rebuild the destination from a mix of their components.
 */
using System;
using System.Drawing;

namespace Dranefen.Imaging
{
    public static class PhotoshopBlenders
    {
        /// <summary>
        /// One generator is shared by every DissolveBlender call and seeded from the tick count, so
        /// Dissolve results differ between runs.
        /// </summary>
        private static Random randomGenerator = new Random(Environment.TickCount);

        public enum BlendMode { Dissolve, Multiply, Darken, Screen, Lighten, HardLight, Difference, PinLight, Overlay, Exclusion, SoftLight, ColorBurn, ColorDodge, Hue, Saturation, Color, Luminosity }

        /// <summary>
        /// Maps an enum value to the same cached wrapper the matching property returns. Each case
        /// reads the property, so a wrapper is created on its first lookup.
        /// </summary>
        public static BlendingParameters FromMode(BlendMode mode)
        {
            switch (mode)
            {
                case BlendMode.Dissolve:
                    return Dissolve;
                case BlendMode.Multiply:
                    return Multiply;
                case BlendMode.Darken:
                    return Darken;
                case BlendMode.Screen:
                    return Screen;
                case BlendMode.Lighten:
                    return Lighten;
                case BlendMode.HardLight:
                    return HardLight;
                case BlendMode.Difference:
                    return Difference;
                case BlendMode.PinLight:
                    return PinLight;
                case BlendMode.Overlay:
                    return Overlay;
                case BlendMode.Exclusion:
                    return Exclusion;
                case BlendMode.SoftLight:
                    return SoftLight;
                case BlendMode.ColorBurn:
                    return ColorBurn;
                case BlendMode.ColorDodge:
                    return ColorDodge;
                case BlendMode.Hue:
                    return Hue;
                case BlendMode.Saturation:
                    return Saturation;
                case BlendMode.Color:
                    return Color;
                case BlendMode.Luminosity:
                    return Luminosity;
            }
            // Reached only for an integer cast to BlendMode that names no member, and callers then
            // get null.
            return null;
        }

        private static BlendingParameters dissolve;
        /// <summary>
        /// The wrapper is created on first read and kept in the backing field, so later reads and
        /// FromMode return the same instance. Every mode property below follows this pattern.
        /// </summary>
        public static BlendingParameters Dissolve
        {
            get
            {
                if (dissolve == null)
                {
                    dissolve = new BlendingParameters(DissolveBlender, 0d);
                }
                return dissolve;
            }
        }

        /// <summary>
        /// One random threshold in [0, 255) decides all three channels, so the whole color comes
        /// from one pixel, and the destination is kept when the threshold falls below its alpha.
        /// With dA 255 the destination always survives, because NextDouble is below 1. With dA 0
        /// the source always wins, and with dA 128 about half the pixels keep the destination. No
        /// DoInterpolation step follows.
        /// </summary>
        public static void DissolveBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            double random = randomGenerator.NextDouble() * 255;
            dR = random < dA ? dR : sR;
            dG = random < dA ? dG : sG;
            dB = random < dA ? dB : sB;
            // Written last because the three comparisons above must read the old destination
            // alpha. The result alpha is the source alpha, with no merging.
            dA = sA;
        }

        private static BlendingParameters multiply;
        public static BlendingParameters Multiply
        {
            get
            {
                if (multiply == null)
                {
                    multiply = new BlendingParameters(MultiplyBlender, 0d);
                }
                return multiply;
            }
        }

        /// <summary>
        /// Each channel is s·d/255, which can only darken: sR 128 over dR 200 gives
        /// 128/255·200/255·255 ≈ 100.4, and the float-to-byte cast truncates that to 100. The
        /// Min/Max pair holds the value within 0 to 255 before the cast.
        /// </summary>
        public static void MultiplyBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            dR = (byte)Math.Max(Math.Min((float)(sR / 255.0f * dR / 255.0f * 255.0f), (float)255.0), (float)0.0);
            dG = (byte)Math.Max(Math.Min((float)(sG / 255.0f * dG / 255.0f * 255.0f), (float)255.0), (float)0.0);
            dB = (byte)Math.Max(Math.Min((float)(sB / 255.0f * dB / 255.0f * 255.0f), (float)255.0), (float)0.0);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters darken;
        public static BlendingParameters Darken
        {
            get
            {
                if (darken == null)
                {
                    darken = new BlendingParameters(DarkenBlender, 0d);
                }
                return darken;
            }
        }

        /// <summary>
        /// Keeps the smaller value of each channel separately, so the result can mix channels from
        /// both pixels. For example, source (10, 200, 50) over destination (100, 100, 100) gives
        /// (10, 100, 50) before interpolation.
        /// </summary>
        public static void DarkenBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            dR = sR < dR ? sR : dR;
            dG = sG < dG ? sG : dG;
            dB = sB < dB ? sB : dB;
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters screen;
        public static BlendingParameters Screen
        {
            get
            {
                if (screen == null)
                {
                    screen = new BlendingParameters(ScreenBlender, 0d);
                }
                return screen;
            }
        }

        /// <summary>
        /// Multiplies the complements and inverts the product, so it can only lighten. For example,
        /// sR 128 over dR 200 gives 255 − 127·55/255 ≈ 255 − 27.4 = 227.6, which truncates to 227.
        /// </summary>
        public static void ScreenBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            dR = (byte)Math.Max(Math.Min((float)(255.0f - (255.0f - sR) / 255.0f * (255.0f - dR) / 255.0f * 255.0f), (float)255.0), (float)0.0);
            dG = (byte)Math.Max(Math.Min((float)(255.0f - (255.0f - sG) / 255.0f * (255.0f - dG) / 255.0f * 255.0f), (float)255.0), (float)0.0);
            dB = (byte)Math.Max(Math.Min((float)(255.0f - (255.0f - sB) / 255.0f * (255.0f - dB) / 255.0f * 255.0f), (float)255.0), (float)0.0);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters lighten;
        public static BlendingParameters Lighten
        {
            get
            {
                if (lighten == null)
                {
                    lighten = new BlendingParameters(LightenBlender, 0d);
                }
                return lighten;
            }
        }

        /// <summary>
        /// Per-channel maximum, the mirror of DarkenBlender. When the channels are equal, the
        /// destination value is kept, which is the same number.
        /// </summary>
        public static void LightenBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            dR = sR > dR ? sR : dR;
            dG = sG > dG ? sG : dG;
            dB = sB > dB ? sB : dB;
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters hardLight;
        public static BlendingParameters HardLight
        {
            get
            {
                if (hardLight == null)
                {
                    hardLight = new BlendingParameters(HardLightBlender, 0d);
                }
                return hardLight;
            }
        }

        /// <summary>
        /// Branches on the source channel. Below 128 it doubles the multiply, so sR 64 over dR 200
        /// gives 2·64·200/255 ≈ 100.4, which becomes 100. At 128 or above it doubles the product of
        /// complements, so sR 128 over dR 0 gives 255 − 2·127·255/255 = 1. The clamp keeps both
        /// branches inside the byte range before the cast.
        /// </summary>
        public static void HardLightBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            dR = (sR < 128) ? (byte)Math.Max(Math.Min((float)(sR / 255.0f * dR / 255.0f * 255.0f * 2), (float)255.0), (float)0.0) : (byte)Math.Max(Math.Min((float)(255.0f - (255.0f - sR) / 255.0f * (255.0f - dR) / 255.0f * 255.0f * 2), (float)255.0), (float)0.0);
            dG = (sG < 128) ? (byte)Math.Max(Math.Min((float)(sG / 255.0f * dG / 255.0f * 255.0f * 2), (float)255.0), (float)0.0) : (byte)Math.Max(Math.Min((float)(255.0f - (255.0f - sG) / 255.0f * (255.0f - dG) / 255.0f * 255.0f * 2), (float)255.0), (float)0.0);
            dB = (sB < 128) ? (byte)Math.Max(Math.Min((float)(sB / 255.0f * dB / 255.0f * 255.0f * 2), (float)255.0), (float)0.0) : (byte)Math.Max(Math.Min((float)(255.0f - (255.0f - sB) / 255.0f * (255.0f - dB) / 255.0f * 255.0f * 2), (float)255.0), (float)0.0);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters difference;
        public static BlendingParameters Difference
        {
            get
            {
                if (difference == null)
                {
                    difference = new BlendingParameters(DifferenceBlender, 0d);
                }
                return difference;
            }
        }

        public static void DifferenceBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            // Subtracts the smaller value from the larger, so the int result is never negative
            // before the byte cast. For example, sR 50 and dR 200 give 150 in either order.
            dR = (byte)(sR > dR ? (sR - dR) : (dR - sR));
            dG = (byte)(sG > dG ? (sG - dG) : (dG - sG));
            dB = (byte)(sB > dB ? (sB - dB) : (dB - sB));
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters pinLight;
        public static BlendingParameters PinLight
        {
            get
            {
                if (pinLight == null)
                {
                    pinLight = new BlendingParameters(PinLightBlender, 0d);
                }
                return pinLight;
            }
        }

        /// <summary>
        /// Branches on the destination channel: below 128 it keeps the smaller of the two values,
        /// and at 128 or above the larger. For example, dR 100 with sR 150 stays 100, dR 200 with
        /// sR 150 stays 200, and dR 200 with sR 230 becomes 230.
        /// </summary>
        public static void PinLightBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            dR = (dR < 128) ? (sR > dR ? dR : sR) : (sR < dR ? dR : sR);
            dG = (dG < 128) ? (sG > dG ? dG : sG) : (sG < dG ? dG : sG);
            dB = (dB < 128) ? (sB > dB ? dB : sB) : (sB < dB ? dB : sB);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters overlay;
        public static BlendingParameters Overlay
        {
            get
            {
                if (overlay == null)
                {
                    overlay = new BlendingParameters(OverlayBlender, 0d);
                }
                return overlay;
            }
        }

        /// <summary>
        /// On the lower branch, dR 64 under sR 200 gives 2·64·200/255 ≈ 100.4, which truncates to
        /// 100. On the upper branch, dR 200 under sR 100 gives 255 − 2·55·155/255 ≈ 255 − 66.9 =
        /// 188.1, which becomes 188.
        /// </summary>
        public static void OverlayBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            // Same as HardLight with the operands in the other order, and the branch is
            // chosen by the destination channel.
            dR = (dR < 128) ? (byte)Math.Max(Math.Min((float)(dR / 255.0f * sR / 255.0f * 255.0f * 2), (float)255.0), (float)0.0) : (byte)Math.Max(Math.Min((float)(255.0f - (255.0f - dR) / 255.0f * (255.0f - sR) / 255.0f * 255.0f * 2), (float)255.0), (float)0.0);
            dG = (dG < 128) ? (byte)Math.Max(Math.Min((float)(dG / 255.0f * sG / 255.0f * 255.0f * 2), (float)255.0), (float)0.0) : (byte)Math.Max(Math.Min((float)(255.0f - (255.0f - dG) / 255.0f * (255.0f - sG) / 255.0f * 255.0f * 2), (float)255.0), (float)0.0);
            dB = (dB < 128) ? (byte)Math.Max(Math.Min((float)(dB / 255.0f * sB / 255.0f * 255.0f * 2), (float)255.0), (float)0.0) : (byte)Math.Max(Math.Min((float)(255.0f - (255.0f - dB) / 255.0f * (255.0f - sB) / 255.0f * 255.0f * 2), (float)255.0), (float)0.0);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters exclusion;
        public static BlendingParameters Exclusion
        {
            get
            {
                if (exclusion == null)
                {
                    exclusion = new BlendingParameters(ExclusionBlender, 0d);
                }
                return exclusion;
            }
        }

        /// <summary>
        /// Computes s + d − 2·s·d/255 without a clamp, and for inputs from 0 to 255 the value stays
        /// in that range. For example, sR 200 over dR 100 gives 300 − 40000/255 ≈ 143.1, which
        /// truncates to 143. A source of 0 leaves the destination unchanged, and a source of 255
        /// turns it into 255 − d.
        /// </summary>
        public static void ExclusionBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            dR = (byte)(sR + dR - 2 * (dR * sR) / 255.0f);
            dG = (byte)(sG + dG - 2 * (dG * sG) / 255.0f);
            dB = (byte)(sB + dB - 2 * (dB * sB) / 255.0f);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters softLight;
        public static BlendingParameters SoftLight
        {
            get
            {
                if (softLight == null)
                {
                    softLight = new BlendingParameters(SoftLightBlender, 0d);
                }
                return softLight;
            }
        }

        /// <summary>
        /// Moves from the multiply result toward the screen result in proportion to the source
        /// channel: m + s·(screen − m)/255, where m = s·d/255. For sR 128 over dR 200, m ≈ 100.4
        /// and screen ≈ 227.6, so the result is 100.4 + 128·127.2/255 ≈ 164.3, which truncates to
        /// 164. A source of 0 yields 0, and a source of 255 yields 255.
        /// </summary>
        public static void SoftLightBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            dR = (byte)Math.Max(Math.Min((float)(sR * dR / 255.0f + sR * (255.0f - (255.0f - sR) * (255.0f - dR) / 255.0f - sR * dR / 255.0f) / 255.0f), (float)255.0), (float)0.0);
            dG = (byte)Math.Max(Math.Min((float)(sG * dG / 255.0f + sG * (255.0f - (255.0f - sG) * (255.0f - dG) / 255.0f - sG * dG / 255.0f) / 255.0f), (float)255.0), (float)0.0);
            dB = (byte)Math.Max(Math.Min((float)(sB * dB / 255.0f + sB * (255.0f - (255.0f - sB) * (255.0f - dB) / 255.0f - sB * dB / 255.0f) / 255.0f), (float)255.0), (float)0.0);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters colorBurn;
        public static BlendingParameters ColorBurn
        {
            get
            {
                if (colorBurn == null)
                {
                    colorBurn = new BlendingParameters(ColorBurnBlender, 0d);
                }
                return colorBurn;
            }
        }

        /// <summary>
        /// Uses integer math and divides by the destination channel. For example, sR 100 over dR
        /// 200 gives 255 − 155·255/200 = 255 − 197 = 58. With sR 0 over dR 100 the formula gives
        /// 255 − 650, which the clamp raises to 0.
        /// </summary>
        public static void ColorBurnBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            // A destination of 0 is answered directly as 0, because the integer division by dR
            // would otherwise throw.
            dR = dR == 0 ? (byte)0 : (byte)Math.Max(Math.Min((int)(255 - (255 - sR) * 255 / dR), (int)255), (int)0);
            dG = dG == 0 ? (byte)0 : (byte)Math.Max(Math.Min((int)(255 - (255 - sG) * 255 / dG), (int)255), (int)0);
            dB = dB == 0 ? (byte)0 : (byte)Math.Max(Math.Min((int)(255 - (255 - sB) * 255 / dB), (int)255), (int)0);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters colorDodge;
        public static BlendingParameters ColorDodge
        {
            get
            {
                if (colorDodge == null)
                {
                    colorDodge = new BlendingParameters(ColorDodgeBlender, 0d);
                }
                return colorDodge;
            }
        }

        /// <summary>
        /// Divides by the destination's complement, so dR 255 is answered directly as 255 to avoid
        /// division by zero. For example, sR 100 over dR 128 gives 25500/127 = 200 after integer
        /// division. For sR 200 over dR 128 the formula gives 401, which the clamp lowers to 255.
        /// </summary>
        public static void ColorDodgeBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            dR = dR == 255 ? (byte)255 : (byte)Math.Max(Math.Min((int)(sR * 255 / (255 - dR)), (int)255), (int)0);
            dG = dG == 255 ? (byte)255 : (byte)Math.Max(Math.Min((int)(sG * 255 / (255 - dG)), (int)255), (int)0);
            dB = dB == 255 ? (byte)255 : (byte)Math.Max(Math.Min((int)(sB * 255 / (255 - dB)), (int)255), (int)0);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters hue;
        public static BlendingParameters Hue
        {
            get
            {
                if (hue == null)
                {
                    hue = new BlendingParameters(HueBlender, 0d);
                }
                return hue;
            }
        }

        /// <summary>
        /// Rebuilds the destination from the destination's hue and the source's saturation and
        /// value. HSVtoRGB writes the result straight into dR, dG and dB before the interpolation
        /// step.
        /// </summary>
        public static void HueBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            // C# requires variables passed by ref to be definitely assigned, hence the zero
            // starts, and the same holds in the three HSV blenders below.
            double sH = 0.0;
            double sS = 0.0;
            double sV = 0.0;
            double dH = 0.0;
            double dS = 0.0;
            double dV = 0.0;
            ImagingHelpers.RGBtoHSV(sR, sG, sB, ref sH, ref sS, ref sV);
            ImagingHelpers.RGBtoHSV(dR, dG, dB, ref dH, ref dS, ref dV);
            ImagingHelpers.HSVtoRGB(dH, sS, sV, ref dR, ref dG, ref dB);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters saturation;
        public static BlendingParameters Saturation
        {
            get
            {
                if (saturation == null)
                {
                    saturation = new BlendingParameters(SaturationBlender, 0d);
                }
                return saturation;
            }
        }

        /// <summary>
        /// Takes hue and value from the source and only the saturation from the destination.
        /// </summary>
        public static void SaturationBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            double sH = 0.0;
            double sS = 0.0;
            double sV = 0.0;
            double dH = 0.0;
            double dS = 0.0;
            double dV = 0.0;
            ImagingHelpers.RGBtoHSV(sR, sG, sB, ref sH, ref sS, ref sV);
            ImagingHelpers.RGBtoHSV(dR, dG, dB, ref dH, ref dS, ref dV);
            ImagingHelpers.HSVtoRGB(sH, dS, sV, ref dR, ref dG, ref dB);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters color;
        public static BlendingParameters Color
        {
            get
            {
                if (color == null)
                {
                    color = new BlendingParameters(ColorBlender, 0d);
                }
                return color;
            }
        }

        /// <summary>
        /// Keeps the destination's hue and saturation and takes only the value from the source.
        /// </summary>
        public static void ColorBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            double sH = 0.0;
            double sS = 0.0;
            double sV = 0.0;
            double dH = 0.0;
            double dS = 0.0;
            double dV = 0.0;
            ImagingHelpers.RGBtoHSV(sR, sG, sB, ref sH, ref sS, ref sV);
            ImagingHelpers.RGBtoHSV(dR, dG, dB, ref dH, ref dS, ref dV);
            ImagingHelpers.HSVtoRGB(dH, dS, sV, ref dR, ref dG, ref dB);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        private static BlendingParameters luminosity;
        public static BlendingParameters Luminosity
        {
            get
            {
                if (luminosity == null)
                {
                    luminosity = new BlendingParameters(LuminosityBlender, 0d);
                }
                return luminosity;
            }
        }

        /// <summary>
        /// Takes hue and saturation from the source and only the value from the destination, the
        /// reverse split of ColorBlender.
        /// </summary>
        public static void LuminosityBlender(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor)
        {
            double sH = 0.0;
            double sS = 0.0;
            double sV = 0.0;
            double dH = 0.0;
            double dS = 0.0;
            double dV = 0.0;
            ImagingHelpers.RGBtoHSV(sR, sG, sB, ref sH, ref sS, ref sV);
            ImagingHelpers.RGBtoHSV(dR, dG, dB, ref dH, ref dS, ref dV);
            ImagingHelpers.HSVtoRGB(sH, sS, dV, ref dR, ref dG, ref dB);
            DoInterpolation(sA, sR, sG, sB, ref dA, ref dR, ref dG, ref dB);
        }

        /// <summary>
        /// A linear mix in which destinationAlpha weights the blended value and its complement
        /// weights the source value. For example, source 200, blended 100 and alpha 64 give
        /// 200·0.749 + 100·0.251 ≈ 174.9, which truncates to 174. An alpha of 0 returns the source
        /// value, and 255 returns the blended value.
        /// </summary>
        private static byte AlphaRule(byte sourceValue, byte blendedValue, byte destinationAlpha)
        {
            byte outPixel = (byte)(sourceValue * (1f - destinationAlpha / 255f) + blendedValue * (destinationAlpha / 255f));
            return outPixel;
        }

        /// <summary>
        /// The three color channels must be mixed before dA is overwritten, because AlphaRule reads
        /// the old destination alpha. So a fully transparent destination (dA 0) yields the plain
        /// source color whatever the mode.
        /// </summary>
        private static void DoInterpolation(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB)
        {
            dR = AlphaRule(sR, dR, dA);
            dG = AlphaRule(sG, dG, dA);
            dB = AlphaRule(sB, dB, dA);
            // Merges the alphas as 255 − (255 − sA)(255 − dA)/255 in integer math, so the result
            // is never below either input. For example, sA 128 and dA 128 give 255 − 16129/255 =
            // 255 − 63 = 192, and if either alpha is 255 the result is 255.
            dA = (byte)(255 - (255 - sA) * (255 - dA) / 255);
        }
    }
}
