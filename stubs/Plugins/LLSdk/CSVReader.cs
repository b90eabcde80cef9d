// Stand-in for the LL SDK's CSVReader: splits a downloaded CSV text into its non-empty rows.
using System;

namespace Hive.PellaVik
{
    public static class CSVReader
    {
        public static string[] SplitCsvGridByRows(string text)
        {
            var rows = (text ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return Array.FindAll(Array.ConvertAll(rows, r => r.Trim()), r => r.Length > 0);
        }
    }
}
