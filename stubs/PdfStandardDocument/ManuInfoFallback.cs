// Stand-in for the PdfStandardDocument library: the manufacturer data that a data sheet shows
// when the database has none for the language.
using System.Drawing;

namespace PdfStandardDocument
{
    public class ManuInfoFallback
    {
        public string Name { get; set; }
        public string Adress { get; set; }
        public string Mail { get; set; }
        public string Url { get; set; }
        public string Description { get; set; }
        public Image Logo { get; set; }
        public string DbVersion { get; set; }
    }
}
