/*
 * Presents one BrowserProfile to the view. The action methods and most properties forward straight
 * to the wrapped profile, so no profile state is copied here. The constructor subscribes to the
 * profile's cookie provider and re-raises its CookiesChanged event with the same sender, so views
 * can listen on this object instead. Only the protected-cookie filters and ToString add logic of
 * their own.
 */
using AntiBrowserSpyLibrary.Interfaces.Cookies;
using AntiBrowserSpyLibrary.Models;
using AntiBrowserSpyLibrary.Models.Cookies;
using AntiBrowserSpyLibrary.Utils;
using AntiBrowserSpyLibrary.Utils.Delegates;
using AbCommons.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace ElbeVia.ViewModel.ViewModels
{
    public class BrowserProfileViewModel : BaseViewModel
    {	    
		private readonly BrowserProfile _browserProfile;
		
		#region events

		public event DefaultDelegate CookiesChanged;

		#endregion
		
		#region properties
	    
		public BrowserType BrowserType => _browserProfile.BrowserType;

		public string Name => _browserProfile.Name;

		public string FullPath => _browserProfile.FullPath;
	    
		public bool IsRelative => _browserProfile.IsRelative;

		public string FolderName => _browserProfile.FolderName;

		public ICookieProvider CookieProvider => _browserProfile.CookieProvider;

		public int CookieCount => _browserProfile.CookieCount;

		public int GoogleCookieCount => _browserProfile.GoogleCookieCount;

		public int YouTubeCookieCount => _browserProfile.YouTubeCookieCount;

		public List<CookieListItem> Cookies => _browserProfile.Cookies;

		public List<CookieListItem> GoogleCookies => _browserProfile.GoogleCookies;

		public List<CookieListItem> YouTubeCookies => _browserProfile.YouTubeCookies;
		
		/// <summary>
		/// Read from the cookie provider on every access, not from the profile's own cookie lists.
		/// </summary>
		public List<CookieListItem> ProtectedCookies => _browserProfile.CookieProvider.ProtectedCookies;

		/// <summary>
		/// Keeps protected cookies whose Source contains "google" in any case, so a source of
		/// "accounts.Google.com" matches. The filter runs again on each read.
		/// </summary>
		public List<CookieListItem> ProtectedGoogleCookies =>
			_browserProfile.CookieProvider.ProtectedCookies.Where(x => 
				x.Source.ToLower().Contains("google")).ToList();

		/// <summary>
		/// Sources are trimmed and lowered first, then matched on "youtube" or "ytimg", so "
		/// i.YTIMG.com" counts as YouTube.
		/// </summary>
		public List<CookieListItem> ProtectedYouTubeCookies =>
			_browserProfile.CookieProvider.ProtectedCookies.Where(x =>
				x.Source.Trim().ToLower().Contains("youtube") || x.Source.Trim().ToLower().Contains("ytimg")).ToList();
		
		#endregion

		public BrowserProfileViewModel(BrowserProfile browserProfile)
		{
			_browserProfile = browserProfile;


			InitListener();
		}

		/// <summary>
		/// Forwards each change notification at once; when nothing is subscribed here, the
		/// null-conditional call does nothing.
		/// </summary>
		private void InitListener()
		{
			_browserProfile.CookieProvider.CookiesChanged += (sender) =>
			{
				CookiesChanged?.Invoke(sender);
			};
		}
		
		public void RefreshSettings()
		{
			_browserProfile.RefreshSettings();
		}

		public void RefreshSettingsPreferredValues()
		{
			_browserProfile.RefreshSettingsPreferredValues();
		}

		public bool IsPreferencesSyncEnabled()
		{
			return _browserProfile.IsPreferencesSyncEnabled();
		}

		public bool DisablePreferencesSync()
		{
			return _browserProfile.DisablePreferencesSync();
		}

		public Dictionary<BrowserSettingType, bool> SetSettingsToPreferred()
		{
			return _browserProfile.SetSettingsToPreferredValues();
		}
		
		public Dictionary<BrowserCleaningType, bool> PerformCleaning()
		{
			return _browserProfile.PerformCleaning();
		}
		
		public CleaningResult IsCookiesCleanNeeded()
		{
			return _browserProfile.IsCookiesCleanNeeded();
		}

		public CleaningResult IsGoogleCookiesCleanNeeded()
		{
			return _browserProfile.IsGoogleCookiesCleanNeeded();
		}

		public CleaningResult IsYouTubeCookiesCleanNeeded()
		{
			return _browserProfile.IsYouTubeCookiesCleanNeeded();
		}

		public bool CleanCookies()
		{
			return _browserProfile.CleanCookies();
		}

		public bool CleanGoogleCookies()
		{
			return _browserProfile.CleanGoogleCookies();
		}

		public bool CleanYouTubeCookies()
		{
			return _browserProfile.CleanYouTubeCookies();
		}

		/// <summary>
		/// Produces text such as "Profile: Default Type: GoogleChrome", using the enum member's
		/// name.
		/// </summary>
		public override string ToString()
		{
			return $"Profile: {Name} Type: {BrowserType.ToString()}";
		}
    }
}
