// Stand-in for the Dial.Infrastructure.Logging library: the logger interface.
namespace Dial.Infrastructure.Logging
{
    public interface ILogger
    {
        void Error(string message);
    }
}
