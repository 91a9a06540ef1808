/*
 * Fluent builder for a child process. The constructor checks that the executable exists; later
 * calls accumulate arguments and store the output handlers, the restart action and a simulated
 * failure. Start and the port-detection variants create a ChildProcessAbstraction, start it and
 * return one shared mapper. The same preparation is reused by TriggerRestart, so its state carries
 * over to every restarted process.
 */
namespace Selratia.Framework.WindowsProcess
{
    public class ChildProcessPreparation : IChildProcessReadyForStart, IPreparedChildProcessInfo, IChildProcessOnlyStart
    {
        /// <summary>
        /// One mapper per preparation; every StartInternal repoints it, and every start method
        /// returns it.
        /// </summary>
        private ChildProcessMapper childProcessMapper = new ChildProcessMapper();

        public ChildProcessPreparation(string executablePath, string executionDirectory, ChildProcessRunner childProcessRunner)
        {
            // Missing files fail here with ArgumentException, before any process object exists.
            if (!System.IO.File.Exists(executablePath))
                throw new System.ArgumentException($"Could not find path '{executablePath}'.");
            ExecutablePath = executablePath;
            ExecutionDirectory = executionDirectory;
            this.ChildProcessRunner = childProcessRunner;
            Arguments = "";
        }

        public string ExecutablePath { get; private set; }
        public string ExecutionDirectory { get; private set; }
        public string Arguments { get; private set; }
        public System.Action<IChildProcessRestartOptions> CustomAutoRestartAction { get; private set; }
        public System.Diagnostics.DataReceivedEventHandler StdOutDataReceivedEventHandler { get; private set; }
        public System.Diagnostics.DataReceivedEventHandler StdErrorDataReceivedEventHandler { get; private set; }

        public ChildProcessRunner ChildProcessRunner { get; private set; }

        public IChildProcessReadyForStart WithArguments(params string[] args)
        {
            // Appends instead of replacing: on an empty Arguments, WithArguments("a", "b") gives "
            // a b", and a second call adds to that.
            Arguments += " " + string.Join(" ", args);
            return this;
        }

        private System.Func<bool> failureSimulation;
        private System.Type failureSimulationExceptionType;

        /// <summary>
        /// Stores the predicate and the exception type; the check runs only inside
        /// StartWithPortDetectionAsync, after the port has been read.
        /// </summary>
        public IChildProcessReadyForStart SimulateFailure<T>(System.Func<bool> func) where T:System.Exception
        {
            failureSimulation = func;
            failureSimulationExceptionType = typeof(T);
            return this;
        }

        public IChildProcessReadyForStart RestartAutomatically(System.Action<IChildProcessRestartOptions> func)
        {
            CustomAutoRestartAction = func;
            return this;
        }


        public IChildProcess StartWithPortDetection(double timeoutInSeconds = ChildProcessRunner.DefaultPortDetectionTimeout, System.Action<string> failureAction = null)
        {
            // Runs the async version on the thread pool and blocks on Result, which rethrows any
            // failure wrapped in AggregateException.
            var result = System.Threading.Tasks.Task.Run(async () => await StartWithPortDetectionAsync(timeoutInSeconds, failureAction).ConfigureAwait(false));
            return result.Result;
        }

        public async System.Threading.Tasks.Task<IChildProcess> StartWithPortDetectionAsync(double timeoutInSeconds = ChildProcessRunner.DefaultPortDetectionTimeout, System.Action<string> onFailure = null)
        {
            // Created only when onFailure is given; it collects stdout and stderr lines
            // concatenated without separators.
            System.Text.StringBuilder errorCaseInfoCollector = null;
            // ReSharper disable once InvertIf
            if (onFailure != null)
            {
                errorCaseInfoCollector = new System.Text.StringBuilder();
            }

            var port = 0;
            var didRead = false;

            // Each call appends the automatic port selection argument again.
            WithArguments(ChildProcessRunner.DefaultAutoPortSelectionArgument);

            // Replaces any stdout handler set earlier, because the property holds a single
            // handler.
            WithStdOutReader((obj, args) =>
            {
                if (errorCaseInfoCollector != null && args?.Data != null)
                {
                    errorCaseInfoCollector.Append(args.Data);
                }
                
                // This runs on the output-reading thread; didRead and port are written here and
                // polled by the loop below.
                if (args?.Data != null && TryReadPort(args.Data, out var receivedPort))
                {
                    didRead = true;
                    port = receivedPort;
                }
            });
            WithStdErrorReader((o, args) =>
            {
                if (errorCaseInfoCollector != null && args?.Data != null)
                {
                    errorCaseInfoCollector.Append(args.Data);
                }
            });

            var childProcess = StartInternal();

            var start = System.DateTime.Now;
            var maxTime = System.TimeSpan.FromSeconds(timeoutInSeconds);
            // Polls every 100 ms. With the default 5-second timeout, that is about 50 checks
            // before giving up.
            while (!didRead)
            {
                // On timeout the process is disposed and killed, onFailure receives the collected
                // output, and a TimeoutException is thrown.
                if (System.DateTime.Now - start > maxTime)
                {
                    childProcess.Dispose();
                    // ReSharper disable once PossibleNullReferenceException	=> the collector exists whenever onFailure is set
                    onFailure?.Invoke(errorCaseInfoCollector.ToString());
                    
                    childProcess.Dispose();
                    throw new System.TimeoutException("Reached timeout for port detection.");
                }

                await System.Threading.Tasks.Task.Delay(100);
            }

            // Do not read anymore from the child process' stdout/stderr
            childProcess.UnRegisterStdOutError();

            // A simulated failure is thrown after the port was read, so the started process stays
            // running and registered with the runner. Activator needs a parameterless constructor
            // on the exception type.
            if (failureSimulation != null && failureSimulation())
            {
                if (System.Activator.CreateInstance(failureSimulationExceptionType) is System.Exception ex)
                    throw ex;
            }

            // The port is stored on the concrete process, while the caller gets the mapper, which
            // reads it through.
            childProcess.Port = port;
            return childProcessMapper;
        }

        
        /// <summary>
        /// Matches "Port:" with optional trailing digits; group 1 holds the digits, and is empty
        /// when there are none.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"(?:Port:)(\d+)?");

        /// <summary>
        /// Succeeds only when the line holds exactly one "Port:" match whose digits fit an int.
        /// "Port:5000" gives 5000, while "Port:" alone, "Port:1 Port:2" and "Port:99999999999" all
        /// give false with port 0.
        /// </summary>
        public static bool TryReadPort(string input, out int port)
        {
            if (input != null)
            {
                var matches = rg.Matches(input);
                if (matches.Count == 1 && matches[0].Captures.Count == 1 &&
                    int.TryParse(matches[0].Groups[1].Value, out port))
                    return true;
            }

            port = 0;
            return false;
        }

        /// <summary>
        /// Returns IChildProcessOnlyStart, which narrows the following fluent calls to Start.
        /// </summary>
        public IChildProcessOnlyStart WithStdOutReader(System.Diagnostics.DataReceivedEventHandler eventHandler)
        {
            StdOutDataReceivedEventHandler = eventHandler;
            return this;
        }

        public IChildProcessOnlyStart WithStdErrorReader(System.Diagnostics.DataReceivedEventHandler eventHandler)
        {
            StdErrorDataReceivedEventHandler = eventHandler;
            return this;
        }

        /// <summary>
        /// The mapper is repointed only after Start returns, so a failed start leaves it on the
        /// previous process.
        /// </summary>
        private ChildProcessAbstraction StartInternal()
        {
            var childProcessAbstraction = new ChildProcessAbstraction(this);
            childProcessAbstraction.Start();
            childProcessMapper.SetCurrentChildProcess(childProcessAbstraction);
            return childProcessAbstraction;
        }

        public IChildProcess Start()
        {
            StartInternal();
            return childProcessMapper;
        }

        internal void TriggerRestart(int? port)
        {
            // Once the runner is disposed, restarts stop silently.
            if (this.ChildProcessRunner.Disposed)
            {
                return;
            }

            // Pins the restarted process to the port already known. For Port 5000, " --port 5000"
            // is appended once, and the Contains check prevents appending it again on later
            // restarts.
            if (port.HasValue && !this.Arguments.Contains("--port"))
            {
                this.WithArguments($"--port {port}");
            }

            var restartedChildProcess = StartInternal();
            if (port.HasValue)
            {
                restartedChildProcess.Port = port.Value;
            }
        }
    }
}
