/*
 * UI contract for documents tied to an AttachmentRelationship: upload, list into an in-tray
 * container, delete by id, and a service-availability check.
 */
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	public interface IAttachmentContext : IUIContainerBusinessContext<IInTrayContainer>
	{
		/// <summary>
		/// The file content arrives as a string together with its file name and content type.
		/// </summary>
		IAttachmentUploadInfo UploadDocument(string fileName, string contentType, string fileContent, AttachmentRelationship attachmentRelationship);
		IInTrayContainer Documents(AttachmentRelationship attachmentRelationship);
		void DeleteDocument(string documentId);
		bool IsAlexServiceUp();
	}
}
