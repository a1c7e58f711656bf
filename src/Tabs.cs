/*
 * The four tabs Search, Detail, Update and Manuf, with values 0 to 3 in that order.
 */
namespace StandardCatalogue
{
    public enum Tabs
    {
        Search,
        Detail,
        Update,
        Manuf
    }
}
