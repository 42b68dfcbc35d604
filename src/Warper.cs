using System;

namespace SP3connector
{
    /// <summary>
    /// Four-point perspective (projective) map from a source quad (camera points) to a
    /// destination quad (screen pixels). Point order is 0 top-left, 1 top-right,
    /// 2 bottom-left, 3 bottom-right.
    /// </summary>
    public class Warper
    {
        private float[] sourceX = new float[4];
        private float[] sourceY = new float[4];
        private float[] destX = new float[4];
        private float[] destY = new float[4];

        // 3x3 matrix, row-major: [x' y' w'] = M * [x y 1].
        private double[] warpMat = new double[9];

        /// <summary>
        /// Starts as the identity map: the unit square as both source and destination.
        /// </summary>
        public Warper()
        {
            setSource(0f, 0f, 1f, 0f, 0f, 1f, 1f, 1f);
            setDestination(0f, 0f, 1f, 0f, 0f, 1f, 1f, 1f);
            computeWarp();
        }

        public void setSource(float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3)
        {
            sourceX[0] = x0; sourceY[0] = y0;
            sourceX[1] = x1; sourceY[1] = y1;
            sourceX[2] = x2; sourceY[2] = y2;
            sourceX[3] = x3; sourceY[3] = y3;
        }

        public void setDestination(float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3)
        {
            destX[0] = x0; destY[0] = y0;
            destX[1] = x1; destY[1] = y1;
            destX[2] = x2; destY[2] = y2;
            destX[3] = x3; destY[3] = y3;
        }

        /// <summary>
        /// Builds the map source quad -> unit square -> destination quad.
        /// Degenerate quads give NaN or infinite entries; nothing throws.
        /// </summary>
        public void computeWarp()
        {
            double[] srcToSquare = Adjugate(SquareToQuad(sourceX, sourceY));
            double[] squareToDst = SquareToQuad(destX, destY);
            warpMat = Multiply(squareToDst, srcToSquare);
        }

        /// <summary>
        /// Maps one point; the result comes back through dstX and dstY.
        /// </summary>
        public void warp(float srcX, float srcY, ref float dstX, ref float dstY)
        {
            double[] m = warpMat;
            double w = m[6] * srcX + m[7] * srcY + m[8];
            dstX = (float)((m[0] * srcX + m[1] * srcY + m[2]) / w);
            dstY = (float)((m[3] * srcX + m[4] * srcY + m[5]) / w);
        }

        /// <summary>
        /// Projective map of the unit square onto the quad: (0,0) -> point 0, (1,0) -> point 1,
        /// (0,1) -> point 2, (1,1) -> point 3.
        /// </summary>
        private static double[] SquareToQuad(float[] x, float[] y)
        {
            double sx = x[0] - x[1] + x[3] - x[2];
            double sy = y[0] - y[1] + y[3] - y[2];
            double dx1 = x[1] - x[3], dy1 = y[1] - y[3];
            double dx2 = x[2] - x[3], dy2 = y[2] - y[3];
            double den = dx1 * dy2 - dx2 * dy1;
            double g = (sx * dy2 - dx2 * sy) / den;
            double h = (dx1 * sy - sx * dy1) / den;
            return new double[]
            {
                x[1] - x[0] + g * x[1], x[2] - x[0] + h * x[2], x[0],
                y[1] - y[0] + g * y[1], y[2] - y[0] + h * y[2], y[0],
                g,                      h,                      1.0
            };
        }

        /// <summary>
        /// Adjugate of a 3x3 matrix: its inverse up to a scale, which a projective map ignores.
        /// </summary>
        private static double[] Adjugate(double[] m)
        {
            return new double[]
            {
                m[4] * m[8] - m[5] * m[7], m[2] * m[7] - m[1] * m[8], m[1] * m[5] - m[2] * m[4],
                m[5] * m[6] - m[3] * m[8], m[0] * m[8] - m[2] * m[6], m[2] * m[3] - m[0] * m[5],
                m[3] * m[7] - m[4] * m[6], m[1] * m[6] - m[0] * m[7], m[0] * m[4] - m[1] * m[3]
            };
        }

        private static double[] Multiply(double[] a, double[] b)
        {
            double[] r = new double[9];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    r[i * 3 + j] = a[i * 3] * b[j] + a[i * 3 + 1] * b[3 + j] + a[i * 3 + 2] * b[6 + j];
                }
            }
            return r;
        }
    }
}
