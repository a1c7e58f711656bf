// Stand-in for the PhotometryExport library: the formats a photometry is exported in.
namespace PhotometryExport
{
    public enum PhotometryType
    {
        /// <summary>The stored EULUMDAT text as it is.</summary>
        Original,
        Ldt,
        Ies
    }
}
