/*
 * Holds one pipe endpoint: whether this side serves or connects, plus the pipe name and the shared
 * secret, all fixed at construction. Name and secret must each contain a non-whitespace character,
 * or construction throws ArgumentNullException.
 */
using System;
using ElbeVia.Commons.Service;

namespace ElbeVia.Commons.Model.Pipe
{
    public class ICPipeConfiguration
    {
        public ICServiceMode ServiceMode { get; }
        public string Name { get; }
        public string Secret { get; }

        public ICPipeConfiguration(ICServiceMode serviceMode, string name, string secret)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException(nameof(name), "Pipe name must be provided");
            }

            if (string.IsNullOrWhiteSpace(secret))
            {
                throw new ArgumentNullException(nameof(secret), "Pipe Secret must be provided");
            }

            ServiceMode = serviceMode;
            Name = name;
            Secret = secret;
        }
    }
}
