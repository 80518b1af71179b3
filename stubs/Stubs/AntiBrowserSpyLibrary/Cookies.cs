// Plain stand-in for the maker's engine (AntiBrowserSpyLibrary): a profile's cookies, held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using AntiBrowserSpyLibrary.Models.Cookies;
using AntiBrowserSpyLibrary.Utils.Delegates;

namespace AntiBrowserSpyLibrary.Models.Cookies
{
    public class CookieListItem
    {
        public string Source { get; }
        public string Name { get; }

        public CookieListItem(string source, string name)
        {
            Source = source;
            Name = name;
        }

        public override string ToString() => $"{Source} {Name}";
    }
}

namespace AntiBrowserSpyLibrary.Interfaces.Cookies
{
    public interface ICookieProvider
    {
        event DefaultDelegate CookiesChanged;

        /// <summary>
        /// The cookies that a cleaning may remove.
        /// </summary>
        List<CookieListItem> Cookies { get; }

        /// <summary>
        /// The cookies that the user protects from every cleaning.
        /// </summary>
        List<CookieListItem> ProtectedCookies { get; }

        void RefreshCookies();

        /// <summary>
        /// Removes the unprotected cookies that match; true when it succeeded.
        /// </summary>
        bool RemoveCookies(Func<CookieListItem, bool> match);
    }

    public class CookieProvider : ICookieProvider
    {
        private readonly object _syncRoot = new object();

        public event DefaultDelegate CookiesChanged;

        public List<CookieListItem> Cookies { get; }
        public List<CookieListItem> ProtectedCookies { get; }

        public CookieProvider(IEnumerable<CookieListItem> cookies, IEnumerable<CookieListItem> protectedCookies)
        {
            Cookies = cookies.ToList();
            ProtectedCookies = protectedCookies.ToList();
        }

        public void RefreshCookies()
        {
            CookiesChanged?.Invoke(this);
        }

        public bool RemoveCookies(Func<CookieListItem, bool> match)
        {
            lock (_syncRoot)
            {
                Cookies.RemoveAll(x => match(x));
            }
            CookiesChanged?.Invoke(this);
            return true;
        }
    }
}
