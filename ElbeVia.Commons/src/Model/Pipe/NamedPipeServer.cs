/*
 * Hosts a named pipe on the local machine that serves one client per server stream, then starts a
 * fresh stream for the next client until Stop is called. Each connection follows a fixed order:
 * the server writes its secret, reads one command string, splits it on underscores and raises the
 * matching event. That event carries the browser type and, for result commands, a parsed bool.
 * Start creates the CancellationTokenSource that every generation of the loop reads, and Stop
 * cancels it, which ends the waiting loop and prevents the next restart. The work runs on
 * thread-pool tasks, so the events fire off the caller's thread.
 */
using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Principal;
using System.Security.AccessControl;
using AbLog.Commons.Interfaces;

namespace ElbeVia.Commons.Model.Pipe
{
    public class NamedPipeServer
    {
        private readonly IAbLog _log;
        private readonly string _pipeName;
        private readonly string _secret;

        /// <summary>
        /// Refers to the most recently created server stream; it is only checked for null, to tell
        /// whether Start has run before.
        /// </summary>
        private NamedPipeServerStream _pipeServer;
        private CancellationTokenSource _cancellationTokenSource;

        public event PipeDelegates.BrowserTypeDelegate AnonymizeReceived;
        public event PipeDelegates.BrowserTypeDelegate DeanonymizeReceived;
        public event PipeDelegates.BrowserTypeResultDelegate AnonymizeResultReceived;
        public event PipeDelegates.BrowserTypeResultDelegate DeanonymizeResultReceived;

        public NamedPipeServer(IAbLog log, string pipeName, string secret)
        {
            _log = log;
            _pipeName = pipeName;
            _secret = secret;
        }

        public void Start()
        {
            // A non-null stream with an uncancelled token means a loop is already running. After
            // Stop the token is cancelled, so Start creates a new source and a new loop.
            if (_pipeServer != null && !_cancellationTokenSource.IsCancellationRequested)
            {
                _log?.Debug($"Server '({_pipeName})' already started");
                return;
            }

            _log?.Debug($"Starting server '({_pipeName})'");
            _cancellationTokenSource = new CancellationTokenSource();
            StartServer();
        }

        public void Stop()
        {
            _log?.Debug($"Stopping server '({_pipeName})'");
            _cancellationTokenSource.Cancel();
        }

        private void StartServer()
        {
            // Each generation reads the current source's token once, at its start.
            var cancellationToken = _cancellationTokenSource.Token;
            Task.Run(() =>
            {
                PipeSecurity ps = new PipeSecurity();
                // Only the user that runs this server, and the system, may open the pipe
                ps.AddAccessRule(new PipeAccessRule(WindowsIdentity.GetCurrent().User, PipeAccessRights.ReadWrite | PipeAccessRights.CreateNewInstance | PipeAccessRights.ReadPermissions, AccessControlType.Allow));
                ps.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));

                // Allows up to four instances of this pipe name, in byte mode with 1024-byte input
                // and output buffers, under the access rules above.
                using (var pipeServer = _pipeServer = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 4, PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 1024, 1024, ps))
                {
                    // The loop sleeps one second between connection attempts, so a Stop issued
                    // while no client is connected takes effect within about a second.
                    while (pipeServer.IsConnected == false)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            _log?.Debug($"Server '({_pipeName})' stopped");
                            return;
                        }

                        pipeServer.WaitForConnectionAsync(cancellationToken);

                        Thread.Sleep(1000);
                    }

                    _log?.Debug("Client connected.");

                    try
                    {
                        var stream = new StreamString(pipeServer);
                        
                        // Send Secret
                        stream.WriteString(_secret);

                        // Read message requesting change
                        var value = stream.ReadString();
                        _log?.Debug("Reading command: " + value);

                        // For "ANONRESULT_X_True" the parts are "ANONRESULT", "X" and "True";
                        // split[1] is passed on as a plain string and not converted to an enum.
                        var split = value.Split('_');
                        if (split[0].Equals("ANON"))
                        {
                            AnonymizeReceived.Invoke(split[1]);
                        }
                        else if (split[0].Equals("DEANON"))
                        {
                            DeanonymizeReceived.Invoke(split[1]);
                        }
                        else if (split[0].Equals("ANONRESULT"))
                        {
                            AnonymizeResultReceived.Invoke(split[1], bool.Parse(split[2]));
                        }
                        else if (split[0].Equals("DEANONRESULT"))
                        {
                            DeanonymizeResultReceived.Invoke(split[1], bool.Parse(split[2]));
                        }
                        else
                        {
                            // Any first part other than the four known commands is only logged,
                            // and no event fires.
                            _log.Warn($"Unknown message string received {value}");
                        }
                    }
                    // Catch the IOException that is raised if the pipe is broken or disconnected.
                    catch (Exception e)
                    {
                        // Every exception from the exchange, including a failed bool.Parse or an
                        // error in an event handler, ends here at debug level. The restart below
                        // still runs.
                        _log?.Debug("Error: " + e.Message);
                    }

                    // Restart the server for the next client, unless it was stopped
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        // The next generation runs on its own task, so this one can leave its
                        // using block and dispose its stream.
                        Task.Run(() =>
                        {
                            Restart();
                        });
                    }
                }
            });
        }

        private void Restart()
        {
            StartServer();
        }
    }
}
