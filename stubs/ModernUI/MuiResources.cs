// Stand-in for Modern UI for WPF: MuiResources, the chart margins, fonts and tick lengths the
// main window's XAML reads with x:Static. Each font read is a new one, so a chart that changes
// its font changes no other chart's.
using System.Windows;
using System.Windows.Media;
using Steema.TeeChart.WPF.Drawing;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public static class MuiResources
    {
        public static Thickness ChartMargins => new Thickness(4);
        public static ChartFont ChartTitleFont => new ChartFont { Name = "Arial", Size = 14, Color = Colors.Black };
        public static ChartFont ChartHeaderFont => new ChartFont { Name = "Arial", Size = 12, Color = Colors.White };
        public static ChartFont ChartFooterFont => new ChartFont { Name = "Arial", Size = 8, Color = Colors.White };
        public static ChartFont ChartLabelFont => new ChartFont { Name = "Arial", Size = 10, Color = Colors.Black };
        public static int ChartTickLength => 4;
        public static int ChartMinorTickLength => 2;
    }
}
