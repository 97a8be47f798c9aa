namespace Dranefen.General
{
    /// <summary>
    /// Single-precision complex number (real and imaginary parts).
    /// </summary>
    public struct ComplexF
    {
        public float Re;
        public float Im;

        public ComplexF(float re, float im)
        {
            Re = re;
            Im = im;
        }
    }
}
