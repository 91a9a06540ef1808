// Several tests build the program's container, which sets the static ServiceLocator: run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Enterprise.Tests
{
    internal static class TestAssembly
    {
        /// <summary>
        /// The desktop (242's MainApplication) handles exceptions from window procedures itself. Without a
        /// handler, Mono prints such an exception and calls Application.Exit, which closes every open form
        /// of whatever test runs then (a dialog's ShowDialog returned before the test could use it). Like the
        /// desktop, this handler reports the exception and goes on; it is added when the test assembly loads,
        /// before any test, not by the first test class that happens to need it.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void ReportWindowExceptions() =>
            System.Windows.Forms.Application.ThreadException += (s, e) => System.Console.WriteLine(e.Exception);
    }
}
