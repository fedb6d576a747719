/*
 * Gives the UI access to documents attached to records: upload, list and delete, each forwarded to
 * the attachment container service. Listing goes through the base class's fetch-then-read cycle
 * (InvokeContainerGet, then GetContainerObject). A failed fetch is recorded in
 * IsAttachmentServiceUp, which IsAlexServiceUp reports, and the string constants hold relationship
 * key names.
 */
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Exceptions;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using System;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class AttachmentContext: UIContextBusinessContainer<IInTrayContainer, IAttachmentContainerService>, IAttachmentContext
    {
        public const string RelationshipKey_SpendMoneyUID = "SpendMoneyUID";
        public const string RelationshipKey_CardUID = "CardUID";

        public const string RelationshipKey_BillUID = "BillUID";
        public const string RelationshipKey_QuoteUID = "QuoteUID";
        public const string RelationshipKey_OrderUID = "OrderUID";
        public const string RelationshipKey_InvoiceUID = "InvoiceUID";

        public const string RelationshipKey_JournalUID = "JournalUID";

        /// <summary>
        /// Static and not readonly, so assigning it changes the value for every instance.
        /// </summary>
        public static int PageSizeOfHasAttachmentIndicatorRequestCall = 210;

        /// <summary>
        /// Checks to see if we can connect to the Attachment Service
        /// </summary>
        /// <returns>
        /// True:   If service can be connected to
        /// False:  If service is DOWN
        /// </returns>
        public bool IsAlexServiceUp()
        {
            // Returns the stored flag and does not contact the service. The flag starts true, and
            // within this class only Documents sets it to false.
            return IsAttachmentServiceUp;
        }

        /// <summary>
        /// Is the Attachment  Service Up
        /// </summary>
        public bool IsAttachmentServiceUp { get; set; } = true;

        /// <summary>
        /// Resolved through CreateService each time the property is read.
        /// </summary>
        private IInTrayContainerService InTrayContainer
        {
            get { return (IInTrayContainerService)CreateService(typeof(IInTrayContainerService)); }
        }

        public AttachmentContext(IUICompanyFile companyFile)
            : base(companyFile)
        { }

        protected override IInTrayContainer GetEmptyContainer()
        {
            return new InTrayContainer();
        }

        public IAttachmentUploadInfo UploadDocument(string fileName, string contentType, string fileContent, AttachmentRelationship attachmentRelationship)
        {
            return ContainerService.UploadDocument(fileName, contentType, fileContent, attachmentRelationship);
        }

        public IInTrayContainer Documents(AttachmentRelationship attachmentRelationship)
        {
            try
            {
                // Any exception from the fetch is swallowed and only marks the service as down.
                // Execution then falls through to read whatever container the base class holds.
                InvokeContainerGet(() => ContainerService.Documents(GetCacheState(), attachmentRelationship), false);
            }
            catch (Exception)
            {
                IsAttachmentServiceUp = false;
            }

            var result = GetContainerObject();
            // A non-null container is returned even when the fetch just failed. Only a null
            // container becomes a service-unavailable UI exception.
            if (result != null)
            {
                return result;
            }

            throw new HuxleyUIException(API.Enums.UIExceptionCode.HuxleyServiceUnavailable);
        }

        public void DeleteDocument(string documentId)
        {
            ContainerService.DeleteDocument(documentId);
        }
    }
}
