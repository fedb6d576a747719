using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	/// <summary>
	/// This is the interface for the Backup Context which holds all 
	/// the methods that interact with the Services
	/// It is inherited by UIBackupContext
	/// </summary>
	public interface IBackupContext : IUIContext
	{
		/// <summary>
		/// Whether the backup screens can reach online services at this moment.
		/// </summary>
		bool IsOnline { get; }

		IBackupManager BackupManager { get; }

		ILibraryService LibraryService { get; }

		/// <summary>
		/// The client for cloud file storage, given alongside the local backup manager.
		/// </summary>
		ICloudFileClientService CloudFileClientService { get; }

		/// <summary>
		/// The Guid that identifies the open company file.
		/// </summary>
		Guid GetCompanyFileId();
	}
}
