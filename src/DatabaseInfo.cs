using System;

namespace StandardCatalogue
{
    /// <summary>
    /// A registered database as the database list and the update page show it.
    /// </summary>
    public class DatabaseInfo
    {
        public string Path { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public string Label { get; set; }
        public string UpdateIndexUrl { get; set; }
    }
}
