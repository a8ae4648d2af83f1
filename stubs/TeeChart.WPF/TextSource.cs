// Stand-in for Steema TeeChart for WPF: TextSource, delimited text read into named fields.
// Fields.Add(column, name) names a column; loading parses every data line (after HeaderLines,
// blank lines skipped) with Separator and DecimalSeparator, and fills Series when one is set.
// A value that does not parse throws FormatException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Steema.TeeChart.WPF.Styles;

namespace Steema.TeeChart.WPF.Data
{
    public class TextSource
    {
        private Dictionary<string, double[]> values = new Dictionary<string, double[]>();

        public int HeaderLines { get; set; }
        public char Separator { get; set; } = ',';
        public char DecimalSeparator { get; set; } = '.';
        /// <summary>Field names by column index.</summary>
        public SortedDictionary<int, string> Fields { get; } = new SortedDictionary<int, string>();
        public Series Series { get; set; }

        public void LoadFromFile(string fileName)
        {
            LoadFromStrings(File.ReadAllLines(fileName));
        }

        public void LoadFromStrings(string[] lines)
        {
            string[][] rows = lines.Skip(HeaderLines).Where(l => l.Trim().Length > 0).Select(l => l.Split(Separator)).ToArray();
            values = Fields.ToDictionary(f => f.Value, f => rows.Select(r => Parse(r, f.Key)).ToArray());
            // Loaded into the series: X from the field named "X", Y from the first other field.
            string yField = Fields.Values.FirstOrDefault(n => n != "X");
            if (Series != null && yField != null)
                Series.Fill(values.ContainsKey("X") ? values["X"] : null, values[yField]);
        }

        /// <summary>The loaded values of the field with this name.</summary>
        internal double[] Values(string name)
        {
            double[] v;
            if (name == null || !values.TryGetValue(name, out v))
                throw new ArgumentException(string.Format("The text source has no field '{0}'.", name));
            return v;
        }

        private double Parse(string[] row, int column)
        {
            if (column >= row.Length)
                throw new FormatException(string.Format("A line has no column {0}.", column));
            return double.Parse(row[column].Trim().Replace(DecimalSeparator, '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
