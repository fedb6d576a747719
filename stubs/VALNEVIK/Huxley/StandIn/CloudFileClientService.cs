// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The online file service, answered on this machine from <see cref="OnlineStore"/>. An online
    /// file holds the backup archive it was restored from; a backup of it hands that archive
    /// back. Containers are folders reached by file URIs.
    /// </summary>
    public class CloudFileClientService : ICloudFileClientService, ICloudSyncService
    {
        public IEnumerable<CloudCompanyFile> ListCompanyFiles()
        {
            lock (OnlineStore.Mutex)
            {
                return OnlineStore.Files.Keys.Select(id => new CloudCompanyFile { Id = id }).ToList();
            }
        }

        public void BeginPrepareCompanyFileBackup(Guid companyFileId, string password, Guid requestId)
        {
            lock (OnlineStore.Mutex)
            {
                var file = Find(companyFileId);
                var container = OnlineStore.ContainerPath(requestId);
                Directory.CreateDirectory(container);
                File.Copy(file.ArchivePath, Path.Combine(container, "backup.zip"), true);
                OnlineStore.BackupRequests[requestId] = Tuple.Create(container, false);
            }
        }

        /// <summary>
        /// A prepared backup is reported in progress of being downloaded; a cancelled one as
        /// cancelled.
        /// </summary>
        public CompanyFileBackupInfo CheckCompanyFileBackupReady(Guid requestId)
        {
            lock (OnlineStore.Mutex)
            {
                if (!OnlineStore.BackupRequests.TryGetValue(requestId, out var request))
                {
                    return new CompanyFileBackupInfo { Status = CompanyFileBackupStatus.Cancelled };
                }
                return new CompanyFileBackupInfo
                {
                    Status = request.Item2 ? CompanyFileBackupStatus.Cancelled : CompanyFileBackupStatus.BackupInProgress,
                    BlobContainerUri = new Uri(request.Item1).AbsoluteUri,
                    BlobSharedAccessKey = string.Empty,
                };
            }
        }

        public void EndPrepareCompanyFileBackup(Guid requestId)
        {
            lock (OnlineStore.Mutex)
            {
                if (OnlineStore.BackupRequests.TryGetValue(requestId, out var request))
                {
                    Directory.Delete(request.Item1, true);
                    OnlineStore.BackupRequests.Remove(requestId);
                }
            }
        }

        public void CancelBackup(Guid companyFileId, Guid requestId)
        {
            lock (OnlineStore.Mutex)
            {
                if (OnlineStore.BackupRequests.TryGetValue(requestId, out var request))
                {
                    OnlineStore.BackupRequests[requestId] = Tuple.Create(request.Item1, true);
                }
            }
        }

        public ContainerInfo GetCompanyFileRestoreContainerInfo(Guid companyFileId)
        {
            var containerId = Guid.NewGuid();
            var container = OnlineStore.ContainerPath(containerId);
            Directory.CreateDirectory(container);
            return new ContainerInfo { ContainerId = containerId, ContainerUri = new Uri(container).AbsoluteUri, SharedAccessKey = string.Empty };
        }

        /// <summary>
        /// Makes the uploaded archive the online file's content, as a new revision; an id not
        /// online yet becomes a new online file. A checked-out file is refused.
        /// </summary>
        public Guid BeginRestoreCompanyFile(Guid containerId, Guid companyFileId, string password)
        {
            lock (OnlineStore.Mutex)
            {
                var container = OnlineStore.ContainerPath(containerId);
                var upload = Directory.GetFiles(container).FirstOrDefault();
                if (upload == null)
                {
                    throw new FaultException("Nothing was uploaded to restore.");
                }
                if (!OnlineStore.Files.TryGetValue(companyFileId, out var file))
                {
                    file = new OnlineFile { Id = companyFileId };
                    OnlineStore.Files[companyFileId] = file;
                }
                else if (file.IsCheckedOut)
                {
                    throw new FaultException<CompanyFileAlreadyCheckedOutFault>(new CompanyFileAlreadyCheckedOutFault(), "The online file is checked out.");
                }
                file.ArchivePath = Path.Combine(OnlineStore.Folder, companyFileId.ToString("N") + ".zip");
                File.Copy(upload, file.ArchivePath, true);
                Directory.Delete(container, true);
                file.Revision++;

                var rowKey = Guid.NewGuid();
                OnlineStore.Restores[rowKey] = companyFileId;
                return rowKey;
            }
        }

        public bool IsRestoreFinished(Guid rowKey, out Guid? newCompanyFileId)
        {
            lock (OnlineStore.Mutex)
            {
                newCompanyFileId = OnlineStore.Restores.TryGetValue(rowKey, out var id) ? id : (Guid?)null;
                return newCompanyFileId != null;
            }
        }

        public void CheckOutCompanyFile(Guid companyFileId)
        {
            lock (OnlineStore.Mutex)
            {
                var file = Find(companyFileId);
                if (file.IsCheckedOut)
                {
                    throw new FaultException<CompanyFileAlreadyCheckedOutFault>(new CompanyFileAlreadyCheckedOutFault(), "The online file is already checked out.");
                }
                file.IsCheckedOut = true;
                file.CheckOutRevision = file.Revision;
            }
        }

        public CheckOutDetails GetCheckOutDetails(Guid companyFileId)
        {
            lock (OnlineStore.Mutex)
            {
                return new CheckOutDetails { CheckOutRevision = Find(companyFileId).CheckOutRevision };
            }
        }

        public long GetCurrentRevision(Guid companyFileId)
        {
            lock (OnlineStore.Mutex)
            {
                return OnlineStore.Files.TryGetValue(companyFileId, out var file) ? file.Revision : 0;
            }
        }

        private static OnlineFile Find(Guid companyFileId)
        {
            if (!OnlineStore.Files.TryGetValue(companyFileId, out var file))
            {
                throw new FaultException("The company file is not online.");
            }
            return file;
        }
    }
}
