/*
 * Wires up messaging between processes from one or two pipe configurations. A Server entry builds
 * a NamedPipeServer whose incoming commands are raised again as this class's events. A Client
 * entry builds a NamedPipeClient, which the Send methods use. Construction only creates the
 * endpoints: Start subscribes to the server's events and begins listening, and Stop removes the
 * handlers and cancels the server.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AbBrowser.Core.Enums;
using AbLog.Commons.Interfaces;
using ElbeVia.Commons.Model.Pipe;

namespace ElbeVia.Commons.Service
{
    public class ICService
    {
        private readonly IAbLog _log;
        /// <summary>
        /// Holds at most two entries; with one of each mode, the instance can both send and
        /// receive.
        /// </summary>
        private readonly List<ICPipeConfiguration> _pipeConfigurations;
        private NamedPipeServer _namedPipeServer;
        private NamedPipeClient _namedPipeClient;

        public event PipeDelegates.BrowserTypeDelegate AnonymizeBrowserReceived;
        public event PipeDelegates.BrowserTypeDelegate DeanonymizeBrowserReceived;
        public event PipeDelegates.BrowserTypeResultDelegate AnonymizeBrowserResultReceived;
        public event PipeDelegates.BrowserTypeResultDelegate DeanonymizeBrowserResultReceived;

        public ICService(IAbLog log, List<ICPipeConfiguration> pipeConfigurations)
        {
            _log = log;
            // A null list throws, while an empty list is accepted and leaves both endpoints null.
            _pipeConfigurations = pipeConfigurations ?? throw new ArgumentNullException(nameof(pipeConfigurations), "Missing IC Pipe configurations");

            // Only allow 2 pipe configurations
            if (_pipeConfigurations.Count > 2)
            {
                // A list longer than two throws before any endpoint is created.
                throw new ArgumentNullException(nameof(pipeConfigurations), "Maximum of 2 IC Pipe configurations allowed");
            }

            InitializePipeConfigurations();
        }

        public ICService(IAbLog log, ICServiceMode serviceMode, string pipeName, string secret)
        {
            _log = log;
            // ICPipeConfiguration validates name and secret, so an empty name or secret throws
            // here.
            _pipeConfigurations = new List<ICPipeConfiguration>
            {
                new ICPipeConfiguration(serviceMode, pipeName, secret)
            };
            InitializePipeConfigurations();
        }

        /// <summary>
        /// Start and Stop are meant to be paired: each Start adds the four handlers again, so
        /// calling it twice without Stop raises each event twice.
        /// </summary>
        public void Start()
        {
            // Start servers
            if (_namedPipeServer != null)
            {
                _namedPipeServer.AnonymizeReceived += OnAnonymizeBrowserReceived;
                _namedPipeServer.AnonymizeResultReceived += OnAnonymizeResultReceived;
                _namedPipeServer.DeanonymizeReceived += OnDeanonymizeBrowserReceived;
                _namedPipeServer.DeanonymizeResultReceived += OnDeanonymizeResultReceived;
                _namedPipeServer.Start();
            }

            _log?.Info("ICService started");
        }

        public void Stop()
        {
            if (_namedPipeServer != null)
            {
                _namedPipeServer.AnonymizeReceived -= OnAnonymizeBrowserReceived;
                _namedPipeServer.AnonymizeResultReceived -= OnAnonymizeResultReceived;
                _namedPipeServer.DeanonymizeReceived -= OnDeanonymizeBrowserReceived;
                _namedPipeServer.DeanonymizeResultReceived -= OnDeanonymizeResultReceived;
                _namedPipeServer.Stop();
            }

            _log?.Info("ICService stopped");
        }

        /// <summary>
        /// Requires a Client configuration; all three send methods go through _namedPipeClient.
        /// </summary>
        public async Task SendBrowserAction(BrowserType browserType, BrowserAction browserAction)
        {
            await _namedPipeClient.SendBrowserAction(browserType, browserAction);
        }

        public async Task SendBrowserActionResult(BrowserType browserType, BrowserAction browserAction, bool result)
        {
            await _namedPipeClient.SendBrowserActionResult(browserType, browserAction, result);
        }

        public async Task SendMessage(string message)
        {
            await _namedPipeClient.SendMessage(message);
        }

        private void InitializePipeConfigurations()
        {
            // A later entry replaces an earlier one of the same mode, so two Server entries leave
            // only the second server.
            foreach (var pipeConfiguration in _pipeConfigurations)
            {
                switch (pipeConfiguration.ServiceMode)
                {
                    case ICServiceMode.Server:
                        _namedPipeServer = new NamedPipeServer(_log, pipeConfiguration.Name, pipeConfiguration.Secret);
                        break;
                    case ICServiceMode.Client:
                        _namedPipeClient = new NamedPipeClient(_log, pipeConfiguration.Name, pipeConfiguration.Secret);
                        break;
                }
            }
        }

        /// <summary>
        /// Raised on the server's thread-pool task; with no subscriber, the message is dropped.
        /// </summary>
        private void OnAnonymizeBrowserReceived(string browserType)
        {
            AnonymizeBrowserReceived?.Invoke(browserType);
        }

        private void OnAnonymizeResultReceived(string browserType, bool result)
        {
            AnonymizeBrowserResultReceived?.Invoke(browserType, result);
        }

        private void OnDeanonymizeBrowserReceived(string browserType)
        {
            DeanonymizeBrowserReceived?.Invoke(browserType);
        }

        private void OnDeanonymizeResultReceived(string browserType, bool result)
        {
            DeanonymizeBrowserResultReceived?.Invoke(browserType, result);
        }
    }
}
