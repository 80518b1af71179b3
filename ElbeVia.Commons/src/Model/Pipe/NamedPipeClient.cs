/*
 * Sends one text message per call to a named pipe on the local machine. Each call connects, reads
 * the string the server writes first, and writes the message only if that string equals this
 * client's secret. SendBrowserAction and SendBrowserActionResult build the underscore-separated
 * command text that the server splits apart again.
 */
using System.IO.Pipes;
using System.Threading.Tasks;
using AbBrowser.Core.Enums;
using AbLog.Commons.Interfaces;

namespace ElbeVia.Commons.Model.Pipe
{
    public class NamedPipeClient
    {
        private readonly IAbLog _log;
        private readonly string _pipeName;
        private readonly string _secret;
        /// <summary>
        /// Milliseconds that ConnectAsync waits for a server before it throws a TimeoutException to
        /// the caller.
        /// </summary>
        private const int ConnectTimeout = 5000;

        public NamedPipeClient(IAbLog log, string pipeName, string secret)
        {
            _log = log;
            _pipeName = pipeName;
            _secret = secret;
        }

        public async Task SendBrowserAction(BrowserType browserType, BrowserAction browserAction)
        {
            // Anonymize gives "ANON_" followed by the browser type's name, and every other action
            // gives "DEANON_" followed by it.
            var command = (browserAction == BrowserAction.Anonymize ? "ANON" : "DEANON") + "_" + browserType;
            await SendMessage(command);
        }

        public async Task SendBrowserActionResult(BrowserType browserType, BrowserAction browserAction, bool result)
        {
            var action = browserAction == BrowserAction.Anonymize ? "ANONRESULT" : "DEANONRESULT";

            // The bool renders as True or False, for example "ANONRESULT_<type>_True", which
            // bool.Parse on the server reads back.
            var command = action + "_" + browserType + "_" + result;
            await SendMessage(command);
        }

        public async Task SendMessage(string message)
        {
            _log?.Debug($"Starting client '({_pipeName})'");

            using (var pipeClient = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous))
            {
                _log?.Debug("Connecting to server...");
                await pipeClient.ConnectAsync(ConnectTimeout);

                var stream = new StreamString(pipeClient);
                var serverSecret = stream.ReadString();

                // On a mismatch nothing is sent, and the call still completes normally with only a
                // debug log.
                if (serverSecret == _secret)
                {
                    _log?.Debug("Sending message: '" + message + "'");
                    stream.WriteString(message);
                }
                else
                {
                    _log?.Debug("Server could not be verified.");
                }
                pipeClient.Close();
            }
        }
    }
}
