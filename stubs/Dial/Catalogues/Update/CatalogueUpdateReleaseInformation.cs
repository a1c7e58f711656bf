// Stand-in for the Dial.Catalogues.Update library: the newest release of the catalogue program.
namespace Dial.Catalogues.Update
{
    public class CatalogueUpdateReleaseInformation
    {
        public string Version { get; set; }
    }
}
