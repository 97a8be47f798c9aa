using System;

namespace Dranefen.Imaging
{
	/// <summary>
	/// Provides methods meant to be used as <see cref="BlendingHandler"/>.
	/// </summary>
	public static class Blenders
	{
		/// <summary>
		/// Old pixel value is lightened or darkened by the input pixel's intensity. Such modification is proportional to pixels' alpha channel value.
		/// This method creates a BlendingHandler.
		/// </summary>
		/// <param name="inputAlpha">Alpha channel value of input pixel.</param>
		/// <param name="inputRed">Red channel value of input pixel.</param>
		/// <param name="inputGreen">Green channel value of input pixel.</param>
		/// <param name="inputBlue">Blue channel value of input pixel.</param>
		/// <param name="outputAlpha">Reference to the alpha channel of the output pixel.</param>
		/// <param name="outputRed">Reference to the red channel of the output pixel.</param>
		/// <param name="outputGreen">Reference to the green channel of the output pixel.</param>
		/// <param name="outputBlue">Reference to the blue channel of the output pixel.</param>
		/// <param name="factor">Not used.</param>
		public static void LightenDarken(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// Dividing by 128 rather than 255 maps intensity to about [0,2], so an input brighter
			// than mid-grey lightens the output and a darker one darkens it; for example, an
			// intensity of 64 gives 0.5, halving the channel at full alpha.
			double intensity = ImagingHelpers.GetPixelIntensity(inputRed, inputGreen, inputBlue) / 128f;
			// to <0,1>
			float normalizedAlpha = (inputAlpha / 255f);

			// The result is the scaled channel weighted by alpha plus the untouched channel
			// weighted by the rest, so alpha 0 leaves the output unchanged. Values above 255 can
			// come from intensity near 2, hence the crop.
			outputRed = Dranefen.General.Memory.CropToByte((outputRed * intensity * normalizedAlpha) + (outputRed * (1 - normalizedAlpha)));
			outputGreen = Dranefen.General.Memory.CropToByte((outputGreen * intensity * normalizedAlpha) + (outputGreen * (1 - normalizedAlpha)));
			outputBlue = Dranefen.General.Memory.CropToByte((outputBlue * intensity * normalizedAlpha) + (outputBlue * (1 - normalizedAlpha)));
		}

		/// <summary>
		/// Multiplies input pixel's intensity by output pixel value. The higher intensity is, the greater change will be. Parameter describes multiplier of intensity and can't be lower than 1.
		/// This method creates a BlendingHandler.
		/// </summary>
		/// <param name="inputAlpha">Alpha channel value of input pixel.</param>
		/// <param name="inputRed">Red channel value of input pixel.</param>
		/// <param name="inputGreen">Green channel value of input pixel.</param>
		/// <param name="inputBlue">Blue channel value of input pixel.</param>
		/// <param name="outputAlpha">Reference to the alpha channel of the output pixel.</param>
		/// <param name="outputRed">Reference to the red channel of the output pixel.</param>
		/// <param name="outputGreen">Reference to the green channel of the output pixel.</param>
		/// <param name="outputBlue">Reference to the blue channel of the output pixel.</param>
		/// <param name="factor">Intensity multiplier.</param>
		public static void IntensityMultiply(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// The cast truncates any fractional intensity before normalizing.
			byte intensity = (byte)ImagingHelpers.GetPixelIntensity(inputRed, inputGreen, inputBlue);

			// [0,1]
			double normalizedMultiplyingFactor = (intensity / 255f);

			// Factors of 1 or lower are ignored instead of being applied, so the exponent is never
			// below 1 and the result can only darken further. For example, 0.5 raised to 2 gives
			// 0.25.
			if (factor > 1)
			{
				// Because the base lies in [0,1], raising it to a power above 1 keeps it in [0,1],
				// so the products below stay within byte range without clamping.
				normalizedMultiplyingFactor = Math.Pow(normalizedMultiplyingFactor, factor);
			}

			// The multiplier is at most 1, so the cast only truncates and never wraps. Alpha is
			// left untouched.
			outputRed = (byte)(outputRed * normalizedMultiplyingFactor);
			outputGreen = (byte)(outputGreen * normalizedMultiplyingFactor);
			outputBlue = (byte)(outputBlue * normalizedMultiplyingFactor);
		}

		/// <summary>
		/// Multiplies input pixel's inverse intensity by output pixel value. The higher inverse intensity is, the greater change will be. Parameter describes multiplier of inverse intensity and can't be lower than 1.
		/// This method creates a BlendingHandler.
		/// </summary>
		/// <param name="inputAlpha">Alpha channel value of input pixel.</param>
		/// <param name="inputRed">Red channel value of input pixel.</param>
		/// <param name="inputGreen">Green channel value of input pixel.</param>
		/// <param name="inputBlue">Blue channel value of input pixel.</param>
		/// <param name="outputAlpha">Reference to the alpha channel of the output pixel.</param>
		/// <param name="outputRed">Reference to the red channel of the output pixel.</param>
		/// <param name="outputGreen">Reference to the green channel of the output pixel.</param>
		/// <param name="outputBlue">Reference to the blue channel of the output pixel.</param>
		/// <param name="factor">Intensity multiplier.</param>
		public static void InverseIntensityMultiply(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// Same as IntensityMultiply except that the factor is inverted, so a dark input keeps
			// the output and a bright one blacks it out.
			byte intensity = (byte)ImagingHelpers.GetPixelIntensity(inputRed, inputGreen, inputBlue);

			// [0,1]
			double normalizedMultiplyingFactor = 1 - (intensity / 255f);

			// Factors of 1 or lower are ignored, which keeps the multiplier in [0,1].
			if (factor > 1)
			{
				normalizedMultiplyingFactor = Math.Pow(normalizedMultiplyingFactor, factor);
			}

			// For example, an input intensity of 255 gives a multiplier of 0 and turns the output
			// black.
			outputRed = (byte)(outputRed * normalizedMultiplyingFactor);
			outputGreen = (byte)(outputGreen * normalizedMultiplyingFactor);
			outputBlue = (byte)(outputBlue * normalizedMultiplyingFactor);
		}

		/// <summary>
		/// Copies values of a vector directly from input pixel to the output pixel.
		/// </summary>
		public static void Copy(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// Alpha is not copied, and the factor is ignored.
			outputRed = inputRed;
			outputGreen = inputGreen;
			outputBlue = inputBlue;
		}

		/// <summary>
		/// Adds input pixel's value to the output pixel value. Values are saturates at limits.
		/// </summary>
		public static void Addition(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// Only the upper bound is clamped. A negative factor can push the sum below 0, and the
			// byte cast would then not saturate it.
			outputRed = (byte)Math.Min(outputRed + (inputRed * factor), 255);
			outputGreen = (byte)Math.Min(outputGreen + (inputGreen * factor), 255);
			outputBlue = (byte)Math.Min(outputBlue + (inputBlue * factor), 255);
		}

		/// <summary>
		/// Adds minimum value from input pixel's values to the corresponding values of the output pixel. Values are saturates at limits.
		/// </summary>
		public static void AddMinimum(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// A single grey amount, the smallest input channel, is added equally to every channel,
			// so output hue shifts toward white without tinting. For example, input (200,50,120)
			// adds 50 times the factor.
			byte inputMinimum = Math.Min(Math.Min(inputRed, inputGreen), inputBlue);
			outputRed = (byte)Math.Min(outputRed + (inputMinimum * factor), 255);
			outputGreen = (byte)Math.Min(outputGreen + (inputMinimum * factor), 255);
			outputBlue = (byte)Math.Min(outputBlue + (inputMinimum * factor), 255);
		}

		/// <summary>
		/// Adds input pixel intensity to the corresponding values of the output pixel. Values are saturates at limits.
		/// </summary>
		public static void AddIntensity(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// Intensity is added equally to all channels, so the input's hue does not carry over,
			// only its brightness.
			float inputIntensity = ImagingHelpers.GetPixelIntensity(inputRed, inputGreen, inputBlue);
			outputRed = (byte)Math.Min(outputRed + (inputIntensity * factor), 255);
			outputGreen = (byte)Math.Min(outputGreen + (inputIntensity * factor), 255);
			outputBlue = (byte)Math.Min(outputBlue + (inputIntensity * factor), 255);
		}

		/// <summary>
		/// Subtracts input pixel's value to the output pixel value. Values are saturates at limits.
		/// </summary>
		public static void Substraction(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// Only the lower bound is clamped. A negative factor turns this into addition with no
			// upper clamp.
			outputRed = (byte)Math.Max(outputRed - (inputRed * factor), 0);
			outputGreen = (byte)Math.Max(outputGreen - (inputGreen * factor), 0);
			outputBlue = (byte)Math.Max(outputBlue - (inputBlue * factor), 0);
		}

		/// <summary>
		/// Subtracts minimum value from input pixel's values to the corresponding values of the output pixel. Values are saturates at limits.
		/// </summary>
		public static void SubstractMinimum(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// The smallest input channel is removed equally from every channel. For example, input
			// (200,50,120) removes 50 times the factor.
			byte inputMinimum = Math.Min(Math.Min(inputRed, inputGreen), inputBlue);
			outputRed = (byte)Math.Max(outputRed - (inputMinimum * factor), 0);
			outputGreen = (byte)Math.Max(outputGreen - (inputMinimum * factor), 0);
			outputBlue = (byte)Math.Max(outputBlue - (inputMinimum * factor), 0);
		}

		/// <summary>
		/// Subtracts input pixel intensity to the corresponding values of the output pixel. Values are saturates at limits.
		/// </summary>
		public static void SubstractIntensity(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// Subtracting the same intensity from each channel darkens the output uniformly, and
			// saturates at 0.
			float inputIntensity = ImagingHelpers.GetPixelIntensity(inputRed, inputGreen, inputBlue);
			outputRed = (byte)Math.Max(outputRed - (inputIntensity * factor), 0);
			outputGreen = (byte)Math.Max(outputGreen - (inputIntensity * factor), 0);
			outputBlue = (byte)Math.Max(outputBlue - (inputIntensity * factor), 0);
		}

		/// <summary>
		/// Calculatest mean value of input and output pixel.
		/// </summary>
		public static void StandardAverage(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// The sum is computed in int, so it cannot overflow before halving. For example, 255
			// and 254 give 254.5, which is truncated to 254.
			outputRed = (byte)((inputRed + outputRed) * 0.5f);
			outputGreen = (byte)((inputGreen + outputGreen) * 0.5f);
			outputBlue = (byte)((inputBlue + outputBlue) * 0.5f);
		}

		/// <summary>
		/// Calculates geometric mean for each channel of input and output pixel.
		/// </summary>
		public static void GeomtricAverage(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// The int product is at most 65025, whose square root is 255, so the cast never wraps.
			// A zero on either side gives 0.
			outputRed = (byte)Math.Sqrt(inputRed * outputRed);
			outputGreen = (byte)Math.Sqrt(inputGreen * outputGreen);
			outputBlue = (byte)Math.Sqrt(inputBlue * outputBlue);
		}

		/// <summary>
		/// Takes maximum values for each channel of input and output pixel.
		/// </summary>
		public static void Maximum(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// Alpha and factor play no part here. The same is true for Minimum.
			outputRed = Math.Max(outputRed, inputRed);
			outputGreen = Math.Max(outputGreen, inputGreen);
			outputBlue = Math.Max(outputBlue, inputBlue);
		}

		/// <summary>
		/// Takes minimum values for each channel of input and output pixel.
		/// </summary>
		public static void Minimum(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			outputRed = Math.Min(outputRed, inputRed);
			outputGreen = Math.Min(outputGreen, inputGreen);
			outputBlue = Math.Min(outputBlue, inputBlue);
		}

		/// <summary>
		/// Calculates product of normalized pixel values.
		/// </summary>
		public static void Alpha(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// norm
			outputRed = (byte)((outputRed * inputRed) / 255f);
			// This is a multiply blend: 255 acts as identity and 0 as black. For example, 128
			// times 128 divided by 255 gives 64.25, which truncates to 64.
			outputGreen = (byte)((outputGreen * inputGreen) / 255f);
			outputBlue = (byte)((outputBlue * inputBlue) / 255f);
		}

		/// <summary>
		/// Draws input pixel on the output one by blending them using input pixel's alpha channel.
		/// </summary>
		public static void Draw(
			byte inputAlpha, byte inputRed, byte inputGreen, byte inputBlue,
			ref byte outputAlpha, ref byte outputRed, ref byte outputGreen, ref byte outputBlue,
			double factor)
		{
			// Input alpha 255 replaces the colour outright, and 0 leaves it unchanged. Values in
			// between interpolate linearly, and results truncate toward zero.
			float normalizedInputAlpha = inputAlpha / 255f;
			// Output alpha grows by the input's alpha and is capped at 255. A transparent input
			// therefore leaves output alpha unchanged.
			outputAlpha = (byte)Math.Min(outputAlpha + inputAlpha, 255);
			outputRed = (byte)((outputRed * (1 - normalizedInputAlpha)) + (inputRed * normalizedInputAlpha));
			outputGreen = (byte)((outputGreen * (1 - normalizedInputAlpha)) + (inputGreen * normalizedInputAlpha));
			outputBlue = (byte)((outputBlue * (1 - normalizedInputAlpha)) + (inputBlue * normalizedInputAlpha));
		}
	}
}
