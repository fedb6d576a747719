// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;

namespace VALNEVIK.Huxley.Collaboration.Interfaces
{
    public interface ICloudFileClientService
    {
        IEnumerable<CloudCompanyFile> ListCompanyFiles();

        void BeginPrepareCompanyFileBackup(Guid companyFileId, string password, Guid requestId);

        CompanyFileBackupInfo CheckCompanyFileBackupReady(Guid requestId);

        void EndPrepareCompanyFileBackup(Guid requestId);

        void CancelBackup(Guid companyFileId, Guid requestId);

        ContainerInfo GetCompanyFileRestoreContainerInfo(Guid companyFileId);

        Guid BeginRestoreCompanyFile(Guid containerId, Guid companyFileId, string password);

        bool IsRestoreFinished(Guid rowKey, out Guid? newCompanyFileId);

        void CheckOutCompanyFile(Guid companyFileId);

        CheckOutDetails GetCheckOutDetails(Guid companyFileId);
    }
}
