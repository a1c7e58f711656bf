/*
 * Call-up action whose Execute is empty, so running it changes nothing.
 */
namespace StandardCatalogue.CallUpFunctions
{
    public class VoidCallUp : ICallUp
    {
        public void Execute()
        {
        }
    }
}
