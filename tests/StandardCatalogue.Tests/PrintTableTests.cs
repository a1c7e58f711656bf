/*
 * Checks that Catalogue.PrintTable writes the column names as a header line and then each given
 * row, with values separated by tabs, to the console.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace StandardCatalogue.Tests
{
    public class PrintTableTests
    {
        [Fact]
        public void PrintsHeaderAndRowsTabSeparated()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name");
            table.Rows.Add(1, "Panel");
            table.Rows.Add(2, "Downlight");
            var output = new StringWriter();
            var console = Console.Out;
            // The console is redirected so the printed text can be read back.
            Console.SetOut(output);
            try
            {
                // Select("Id = 2") passes only the Downlight row, so the header must come from the
                // table's columns rather than from a first row.
                Catalogue.PrintTable(table.Select("Id = 2"));
            }
            finally
            {
                // Restoring the console in finally keeps later tests writing to the real console
                // even if PrintTable throws.
                Console.SetOut(console);
            }
            // RemoveEmptyEntries drops the empty piece left after the final newline.
            Assert.Equal(new[] { "Id\tName", "2\tDownlight" }, output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToArray());
        }
    }
}
