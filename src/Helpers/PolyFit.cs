/*
 * Fits a polynomial of the given order to the x, y samples by least squares: the constructor
 * builds the normal equations, solves them by elimination and back substitution into Coeff, and
 * Fit evaluates the result at new x.
 */
using System;

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// Least-squares polynomial fit of y over x: Coeff[k] is the coefficient of x^k.
    /// </summary>
    public class PolyFit
    {
        public double[] Coeff { get; private set; }

        public PolyFit(double[] x, double[] y, int order)
        {
            // Order 2 gives n = 3 coefficients, so a is a 3 by 4 augmented matrix whose last
            // column holds b.
            int n = order + 1;
            // Normal equations A c = b, with A[j,k] = sum x^(j+k) and b[j] = sum y x^j.
            var a = new double[n, n + 1];
            for (int i = 0; i < x.Length; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    for (int k = 0; k < n; k++)
                        a[j, k] += Math.Pow(x[i], j + k);
                    a[j, n] += y[i] * Math.Pow(x[i], j);
                }
            }

            // Gaussian elimination with partial pivoting.
            for (int col = 0; col < n; col++)
            {
                // Swapping in the row with the largest entry in this column keeps the divisor
                // a[col, col] as large as the column allows.
                int pivot = col;
                for (int row = col + 1; row < n; row++)
                    if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col]))
                        pivot = row;
                for (int k = 0; k <= n; k++)
                {
                    double held = a[col, k];
                    a[col, k] = a[pivot, k];
                    a[pivot, k] = held;
                }
                for (int row = col + 1; row < n; row++)
                {
                    double factor = a[row, col] / a[col, col];
                    for (int k = col; k <= n; k++)
                        a[row, k] -= factor * a[col, k];
                }
            }

            Coeff = new double[n];
            // Works from the last row up, subtracting the coefficients already solved before
            // dividing by the diagonal.
            for (int row = n - 1; row >= 0; row--)
            {
                double sum = a[row, n];
                for (int k = row + 1; k < n; k++)
                    sum -= a[row, k] * Coeff[k];
                Coeff[row] = sum / a[row, row];
            }
        }

        /// <summary>
        /// The fitted polynomial's values at x.
        /// </summary>
        public double[] Fit(double[] x)
        {
            var y = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                // power steps through x^0, x^1 and so on; with Coeff {1, 2} and x = 3, y is 1 +
                // 2*3 = 7.
                double power = 1;
                for (int k = 0; k < Coeff.Length; k++)
                {
                    y[i] += Coeff[k] * power;
                    power *= x[i];
                }
            }
            return y;
        }
    }
}
