// Stand-in for the Structure library: a luminaire with its lamps, texts, picture and photometry.
using System;
using System.Data;

namespace Structure
{
    public class Article
    {
        public Article(DataRow row, int lcid)
        {
            Lcid = lcid;
            Id = (int)row["Id"];
            Number = (string)row["Number"];
            Name = (string)row["Name"];
            MountingType = (string)row["MountingType"];
            Family = (string)row["Family"];
            Assortment = (string)row["Assortment"];
            LampName = (string)row["LampName"];
            LampFlux = (int)row["LampFlux"];
            LampColour = (string)row["LampColour"];
            LampCount = (int)row["LampCount"];
            Regions = ((string)row["Regions"]).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Length = row["Length"] as int?;
            Width = row["Width"] as int?;
            Height = row["Height"] as int?;
        }

        public int Lcid { get; private set; }
        public int Id { get; private set; }
        public string Number { get; private set; }
        public string Name { get; private set; }
        public string MountingType { get; private set; }
        public string Family { get; private set; }
        public string Assortment { get; private set; }
        public string LampName { get; private set; }
        public int LampFlux { get; private set; }
        public string LampColour { get; private set; }
        public int LampCount { get; private set; }
        public string[] Regions { get; private set; }
        /// <summary>Dimensions in mm, where the article has them.</summary>
        public int? Length { get; private set; }
        public int? Width { get; private set; }
        public int? Height { get; private set; }
        public string Manufacturer { get; set; }
        public string Description { get; set; }
        public byte[] Picture { get; set; }
        /// <summary>The photometry as EULUMDAT text, or null.</summary>
        public string Photometry { get; set; }
    }
}
