/*
 * Wraps a BackupService that keeps its backups in a "Backups" folder under the application's local
 * app-data path and works with one Chrome browser instance created at construction. Creating a
 * backup passes only that browser. Restoring builds one request for that browser, listing the data
 * types the chosen backup holds for Chrome.
 */
using AbBrowser.Chrome.Models;
using AbBrowser.Core.Endpoint;
using AbBrowser.Core.Models.Backup;
using AbBrowser.Core.Service;
using AbCommons.Helper;
using AbDefault;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ElbeVia.Helper
{
	/// <summary>
	/// Proxies for the BackupService. Used to create and restore backups of Chrome.
	/// </summary>
	public class BackupServiceProxy
	{
		private readonly BackupService _backupService;
		private readonly AbBrowser.Core.Interfaces.IBrowser _browser;

		public BackupServiceProxy()
		{
			_backupService = new BackupService(new BackupEndpoint(AbstractApplication.Log, Path.Combine(ApplicationPathHelper.GetApplicationLocalAppDataPath(AbstractApplication.AppInformation), "Backups")), 5, AbstractApplication.Log);
			_browser = new ChromeBrowser(AbstractApplication.Log);
		}

		public void CreateBackup()
		{
			_backupService.CreateBackup(new List<AbBrowser.Core.Interfaces.IBrowser>() {_browser});
		}

		public List<BackupMetaData> GetBackups()
		{
			return _backupService.GetBackups();
		}

		public RestoreResult RestoreBackup(BackupMetaData backup)
		{
			// Asks the backup for the data types stored under this browser's type and requests
			// exactly those, so other browsers' data in the same backup is left alone.
			var restore = new RestoreDataRequest(_browser, backup.GetBackupDataTypes(_browser.GetBrowserType()).ToList());

			return _backupService.RestoreBackup(backup, new List<RestoreDataRequest>() {restore});
		}
	}
}
