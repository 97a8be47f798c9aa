/*
 * Builds the one dimensional tent weights for the fast convolution base and rescales the radius
 * when parameters are scaled.
 */
using System;
using Dranefen.General;
using Dranefen.General.Controls;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
    public sealed class TentBlurParameters : FastConvolutionParameters, IParameterScalable
    {
        private int _radius;

        public TentBlurParameters(int radius) : base(CreateConvlutionMatrix(radius))
        {
            _radius = radius;
        }

        private static FastConvolutionMatrix CreateConvlutionMatrix(int radius)
        {
            var matrix = new float[radius * 2 + 1];
            for(int i=0;i<=radius;i++)
            {
                // Weights rise by 16 toward the middle and are mirrored; radius 2 gives 16, 32,
                // 48, 32, 16, and when i equals radius both writes hit the center.
                matrix[i] = 16 * (i + 1);
                matrix[matrix.Length - i - 1] = matrix[i] ;
            }

            return FastConvolutionMatrix.CreateMatrix(matrix, matrix.Length, 0);
        }

        public PluginParameters Scale(double ratio)
        {
            // The radius is rounded and held within 1 to 128; a ratio of 0.5 on radius 5 gives
            // Math.Round(2.5), which rounds to even, so 2.
            return new TentBlurParameters((int)Math.Max(Math.Min(Math.Round(ratio*_radius), 128), 1));
        }
    }
}
