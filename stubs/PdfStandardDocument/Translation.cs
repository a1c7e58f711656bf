// Stand-in for the PdfStandardDocument library: the headings and notices of a data sheet.
namespace PdfStandardDocument
{
    public class Translation
    {
        public string Dimension { get; set; }
        public string ErrorPdfIsOpen { get; set; }
        public string NoticeCreatedByDial { get; set; }
        public string NoticeDescription { get; set; }
        public string NoticeDesignSpecification { get; set; }
        public string NoticeEquipment { get; set; }
        public string NoticeLdcPart { get; set; }
        public string PdfEquipmentSingleHeadline { get; set; }
        public string PdfEquipmentMultiHeadline { get; set; }
    }
}
