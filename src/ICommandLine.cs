/*
 * Contract for running a command line, where Run returns its output and RunAs returns nothing.
 */
namespace Telravio.Common.Abstractions
{
    public interface ICommandLine
    {
        string Run(string cmd);
        void RunAs(string cmd);
    }
}
