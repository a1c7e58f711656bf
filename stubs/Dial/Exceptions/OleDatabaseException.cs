// Stand-in for the Dial.Exceptions library: the error a database that cannot be opened raises.
using System;

namespace Dial.Exceptions
{
    public class OleDatabaseException : Exception
    {
        public OleDatabaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
