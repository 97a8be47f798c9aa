/*
 * Builds a motion blur kernel from a radius and an angle and passes it to the convolution base.
 * Both inputs are kept so that Scale can rebuild the kernel for another image size. The kernel is
 * a flat, row-major square of zeros, with ones marking a line of cells through the centre cell.
 */
using System;
using Dranefen.General;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering {
    /// <summary>
    /// Parameters for <see cref="MotionBlurFilter"/>.
    /// </summary>
    public sealed class MotionBlurParameters : ConvolutionFilterParameters, IParameterScalable {
        private int radius;
        private int angle;

        public MotionBlurParameters(int radius, int angle)
            : base(CreateConvolutionMatrix(radius, angle)) {
            this.radius = radius;
            this.angle = angle;
        }

        private static ConvolutionMatrix CreateConvolutionMatrix(int radius, int angle) {
            int size = radius * 2 + 1;
            int size_sqr = (int)Math.Pow(size, 2);
            float[] matrix = new float[size_sqr];
            float x_shift, y_shift;
            int centre = size / 2;
            int centre2 = centre;
            // The angle is reduced modulo 360 and then negated before it becomes radians, so every
            // tangent below has the opposite sign to the input angle.
            angle %= 360;
            angle = -angle;
            float i_angle = MathExtra.DegreesToRadians(angle);
            float x = 0.0f, y = 0.0f;
            int cell_num = 0;

            //  add first point to cell matrix
            matrix[radius * size + radius] = 1;
            cell_num++;

            // For each distance i from radius down to 1, this projects a point at that distance
            // along the angle, shifts it from the centre and clamps it into the grid. It then
            // marks that cell and its mirror through the centre. Example with radius 1 and angle
            // 45: size is 3, centre is 1 and tan is -1, so x is 0.707 and y is -0.707. That gives
            // column floor(2.707) = 2 and row floor(0.293) = 0, so index 2, with mirror index 6.
            // Cells 2, 4 and 6 form the diagonal.
            for (int i = radius; i >= 1; i--) {
                x = (float)Math.Sqrt(i * i / (1.0 + Math.Tan(i_angle) * Math.Tan(i_angle)));
                y = (float)(Math.Tan(i_angle) * x);

                if (angle >= 90 && angle < 270) {
                    x = -x;
                    y = -y;
                }

                if (x < 0) {
                    x_shift = 0;
                }
                else {
                    x_shift = 1; // shift it right, if not negative angle
                }
                if (y < 0) {
                    y_shift = 0;
                }
                else {
                    y_shift = 1; // shift it bottom, if not negative angle
                }

                x = (float)Math.Floor(centre + x_shift + x);
                y = (float)Math.Floor(centre2 + y_shift + y);

                // Just to make sure that we are at the matrix min-max
                x = (x > size - 1) ? (x = size - 1) : (x < 0) ? 0 : x;
                y = (y > size - 1) ? (y = size - 1) : (y < 0) ? 0 : y;

                int index = (int)y * size + (int)x;

                if (matrix[index] != 1) {
                    matrix[index] = 1;
                    cell_num++;
                }

                // make the same for other size of rays
                index = (int)(size - y - 1) * size + (int)(size - x - 1);
                if (matrix[index] != 1) {
                    matrix[index] = 1;
                    cell_num++;
                }
            }

            return ConvolutionMatrix.CreateMatrix(matrix, size, size, 0);
        }

        #region	IParameterScalable Members
        /// <seealso cref="IParameterScalable.Scale"/>
        public PluginParameters Scale(double ratio) {
            // Scales the radius with Math.Round, which rounds halves to even, so radius 5 at ratio
            // 0.5 gives 2. The result is clamped to 1..128, so ratio 0 gives 1 and ratio 100 gives
            // 128. The angle is unchanged.
            return new MotionBlurParameters((int)Math.Max(Math.Min(Math.Round((double)radius * ratio), 128), 1), angle);
        }
        #endregion
    }
}
