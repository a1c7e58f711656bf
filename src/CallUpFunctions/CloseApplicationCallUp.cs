/*
 * Call-up action that ends the program by telling Windows Forms to exit.
 */
using System.Windows.Forms;

namespace StandardCatalogue.CallUpFunctions
{
    public class CloseApplicationCallUp : ICallUp
    {
        public void Execute()
        {
            Application.Exit();
        }
    }
}
