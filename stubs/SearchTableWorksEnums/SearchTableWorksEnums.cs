// Stand-in for the SearchTableWorksEnums library: the parts and categories of the search table.
namespace SearchTableWorksEnums
{
    public enum ProductParts
    {
        Article,
        Group1,
        Group2,
        Lamp,
        Region
    }

    public enum SearchCategories
    {
        Name,
        Number,
        MountingType,
        Flux,
        LDC
    }

    public enum CategoryType
    {
        Text
    }
}
