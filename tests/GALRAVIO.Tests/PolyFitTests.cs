/*
 * Fits a second-order polynomial to exact points and checks its coefficients, lowest order first,
 * and one fitted value.
 */
using GALRAVIO.Helpers;
using Xunit;

namespace GALRAVIO.Tests
{
    public class PolyFitTests
    {
        [Fact]
        public void SecondOrderFitRecoversAKnownPolynomial()
        {
            // y = 1.33 - 0.0002 x + 0.000003 x^2, over temperatures offset by 20 as the program uses them.
            double[] x = { -15, -10, -5, 0, 5, 10, 20, 40 };
            double[] y = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
                y[i] = 1.33 - 0.0002 * x[i] + 0.000003 * x[i] * x[i];

            var fit = new PolyFit(x, y, 2);

            Assert.Equal(1.33, fit.Coeff[0], 9);
            Assert.Equal(-0.0002, fit.Coeff[1], 9);
            Assert.Equal(0.000003, fit.Coeff[2], 9);
            // At x = 30: 1.33 - 0.0002 × 30 + 0.000003 × 900 = 1.3267.
            Assert.Equal(1.33 - 0.006 + 0.0027, fit.Fit(new double[] { 30 })[0], 9);
        }

    }
}
