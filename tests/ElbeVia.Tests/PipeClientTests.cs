/*
 * Tests the client mode of ICService against a NamedPipeServerStream that plays the peer. In each
 * exchange the peer writes its secret, the client sends one string, and the peer reads it back.
 * The tests check the wire format of actions, results and plain messages. They also check that a
 * client facing a different secret sends nothing, and that bad configurations are rejected on
 * construction.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Threading.Tasks;
using AbBrowser.Core.Enums;
using ElbeVia.Commons.Model.Pipe;
using ElbeVia.Commons.Service;
using Xunit;

namespace ElbeVia.Tests
{
    public class PipeClientTests
    {
        /// <summary>
        /// The client is built with this secret, and the peer must write the same value before the
        /// client will send anything.
        /// </summary>
        private const string Secret = "gradar-secret";

        /// <summary>
        /// Plays the GRadar side: writes its secret, then reads the one string the client sends.
        /// </summary>
        private static async Task<string> Exchange(string peerSecret, Func<ICService, Task> send)
        {
            // A fresh GUID-based name per exchange keeps concurrent tests from connecting to each
            // other's pipes.
            var pipeName = "elbevia-test-" + Guid.NewGuid().ToString("N");
            using (var server = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
            {
                // The peer starts waiting for a connection on a background task before the client
                // is created, so the client has a server to reach.
                var peer = Task.Run(async () =>
                {
                    await server.WaitForConnectionAsync();
                    var stream = new StreamString(server);
                    stream.WriteString(peerSecret);
                    try
                    {
                        return stream.ReadString();
                    }
                    catch (System.IO.IOException)
                    {
                        return null;
                    }
                });

                await send(new ICService(null, ICServiceMode.Client, pipeName, Secret));
                return await peer;
            }
        }

        [Fact]
        public async Task ClientSendsActionsResultsAndMessages()
        {
            // With GoogleChrome, Anonymize is sent as ANON_GoogleChrome, and a Deanonymize result
            // of true is sent as DEANONRESULT_GoogleChrome_True.
            Assert.Equal("ANON_GoogleChrome", await Exchange(Secret, s => s.SendBrowserAction(BrowserType.GoogleChrome, BrowserAction.Anonymize)));
            Assert.Equal("DEANONRESULT_GoogleChrome_True", await Exchange(Secret, s => s.SendBrowserActionResult(BrowserType.GoogleChrome, BrowserAction.Deanonymize, true)));
            Assert.Equal("hello", await Exchange(Secret, s => s.SendMessage("hello")));
        }

        [Fact]
        public async Task PeerWithAnotherSecretReceivesNothing()
        {
            Assert.Null(await Exchange("someone-else", s => s.SendMessage("hello")));
        }

        [Fact]
        public void ConfigurationsAreChecked()
        {
            // A whitespace pipe name and an empty secret are both rejected with
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new ICPipeConfiguration(ICServiceMode.Client, " ", Secret));
            Assert.Throws<ArgumentNullException>(() => new ICPipeConfiguration(ICServiceMode.Client, "pipe", ""));

            var configuration = new ICPipeConfiguration(ICServiceMode.Client, "pipe", Secret);
            // A list holding the same configuration three times is rejected as well.
            Assert.Throws<ArgumentNullException>(() => new ICService(null, new List<ICPipeConfiguration> { configuration, configuration, configuration }));
        }
    }
}
