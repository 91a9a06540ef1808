/*
 * Init takes the raw command-line arguments; Args then exposes the resulting CommandLineArguments,
 * so Init must come first.
 */
using Selratia.Domain.AppState;

namespace Selratia.Domain.Interfaces.Biz.Controller;

public interface ICmdLineArgsController
{
    void Init(string[] args);
    CommandLineArguments Args { get; }
}
