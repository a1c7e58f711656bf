namespace StandardCatalogue
{
    /// <summary>
    /// A rectangle on a control that opens a URL when clicked (resource ClickArea).
    /// </summary>
    public class ClickAreaExpr
    {
        public string Control { get; set; }
        public string Language { get; set; }
        public int PosX { get; set; }
        public int PosY { get; set; }
        public int SizeX { get; set; }
        public int SizeY { get; set; }
        public string URL { get; set; }
    }
}
