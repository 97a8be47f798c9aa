namespace Dranefen.Imaging
{
	/// <summary>
	/// Blends one source pixel (sA, sR, sG, sB) into a destination pixel, written through the ref
	/// channels; factor is the blender's parameter.
	/// </summary>
	public delegate void BlendingHandler(byte sA, byte sR, byte sG, byte sB, ref byte dA, ref byte dR, ref byte dG, ref byte dB, double factor);
}
