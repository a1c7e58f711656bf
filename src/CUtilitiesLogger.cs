using Dial.Infrastructure.Logging;

namespace StandardCatalogue
{
    /// <summary>
    /// Writes log messages to the error log of <see cref="CUtilities"/>.
    /// </summary>
    public class CUtilitiesLogger : ILogger
    {
        private readonly string _source;

        public CUtilitiesLogger(string source)
        {
            _source = source;
        }

        public void Error(string message)
        {
            CUtilities.WritePlugInErrorInformation(_source, "Error", message, string.Empty);
        }
    }
}
