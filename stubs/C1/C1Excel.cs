// Stand-in for ComponentOne's WinForms controls: the workbook reader (C1.C1Excel), which hands
// .xls and .xlsx files to the ExcelDataReader package.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ExcelDataReader;

namespace C1.C1Excel
{
    /// <summary>A workbook read whole into memory, one XLSheet per worksheet.</summary>
    public class C1XLBook
    {
        public List<XLSheet> Sheets { get; } = new List<XLSheet>();

        /// <summary>
        /// Reads every sheet's cell values; the flag is accepted for the callers and not used. A file that
        /// is no workbook throws an IOException.
        /// </summary>
        public void Load(string fileName, bool readData)
        {
            Sheets.Clear();
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = Open(stream, fileName))
            {
                do
                {
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    Sheets.Add(new XLSheet(rows));
                } while (reader.NextResult());
            }
        }

        private static IExcelDataReader Open(Stream stream, string fileName)
        {
            try
            {
                return ExcelReaderFactory.CreateReader(stream);
            }
            catch (ExcelDataReader.Exceptions.ExcelReaderException e)
            {
                throw new IOException(fileName + " is no workbook: " + e.Message, e);
            }
        }
    }

    public class XLSheet
    {
        private readonly List<object[]> rows;

        internal XLSheet(List<object[]> rows)
        {
            this.rows = rows;
            int columns = 0;
            rows.ForEach(row => columns = Math.Max(columns, row.Length));
            Rows = new XLCollection(rows.Count);
            Columns = new XLCollection(columns);
        }

        public XLCollection Rows { get; }
        public XLCollection Columns { get; }

        /// <summary>The cell at a zero-based row and column; outside the data it is empty.</summary>
        public XLCell this[int row, int column] =>
            new XLCell(row >= 0 && row < rows.Count && column >= 0 && column < rows[row].Length ? rows[row][column] : null);
    }

    public class XLCollection
    {
        internal XLCollection(int count) { Count = count; }

        public int Count { get; }
    }

    public class XLCell
    {
        internal XLCell(object value)
        {
            Text = value is double number ? number.ToString("R", CultureInfo.CurrentCulture)
                : Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
        }

        /// <summary>The value as text in the current culture, empty for a blank cell.</summary>
        public string Text { get; }
    }
}
