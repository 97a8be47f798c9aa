/*
 * Builds 256-entry gamma lookup tables per channel and remaps a pixel's bytes through them in
 * place; a subclass must call SetGammaValue before GetGammaValue, since the tables are only
 * created there.
 */
using System;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public abstract class BaseGammaParameters : PluginParameters
	{
		#region Private members
		
		byte[] gammaRedValues;
		byte[] gammaGreenValues;
		byte[] gammaBlueValues;
		
		protected void SetGammaValue(float red, float green, float blue)
		{
			if (red < 0.2 || red > 5F)
				throw new ArgumentOutOfRangeException("red");
			
			if (green < 0.2 || green > 5F)
				throw new ArgumentOutOfRangeException("green");
			
			if (blue < 0.2 || blue > 5F)
				throw new ArgumentOutOfRangeException("blue");
			
			this.gammaRedValues = new byte[256];
			this.gammaGreenValues = new byte[256];
			this.gammaBlueValues = new byte[256];
			
			for (int i = 0; i < 256; ++i)
			{
				// Each entry is 255·(i/255)^(1/gamma), rounded by adding 0.5; with red = 2 and i =
				// 64 this gives about 127.75 + 0.5, stored as 128.
				gammaRedValues[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1/ red)) + 0.5));
				gammaGreenValues[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1/ green)) + 0.5));
				gammaBlueValues[i] = (byte)Math.Min(255, (int)((255.0 * Math.Pow(i / 255.0, 1/ blue)) + 0.5));
			}
		}
		
		public unsafe void GetGammaValue(byte* pixel)
		{
			byte* level = pixel;
			// Offsets 2, 1 and 0 are treated as red, green and blue.
			level[2] = gammaRedValues[level[2]];
			level[1] = gammaGreenValues[level[1]];
			level[0] = gammaBlueValues[level[0]];
		}
		
		#endregion
	}
}
