/*
 * Contract for a parameterless action that runs through Execute.
 */
namespace StandardCatalogue.CallUpFunctions
{
    public interface ICallUp
    {
        void Execute();
    }
}
