using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	/// <summary>
	/// IInTray UI Context
	/// </summary>
	public interface IInTrayContext : IUIContainerBusinessContext<IInTrayContainer>
	{
		/// <summary>
		/// Begin S3 Upload
		/// </summary>
		/// <returns></returns>
		IInTrayDocumentUploadToS3Info BeginS3Upload();

		/// <summary>
		/// End S3 Upload
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		IDocument EndS3Upload(string filename, string key);

		/// <summary>
		/// Gets the object for unlinked documents
		/// </summary>
		/// <returns>
		/// Unlinked document
		/// </returns>
		IInTrayContainer GetCompositeObjectForUnlinkedDocuments();

		/// <summary>
		/// Insert UnLinked Document Id in LinkedDocument Table
		/// </summary>
		/// <param name="documentId">Unlinked Document Id</param>
		void InsertLinkedDocument(Guid documentId);

		/// <summary>
		/// Handle get metadata / copy
		/// </summary>
		/// <param name="documentIds"></param>
		/// <returns></returns>
		IEnumerable<IDocument> GetMetadata(IEnumerable<string> documentIds);

		/// <summary>
		/// Link Document
		/// </summary>
		/// <param name="linkedDocument"></param>
		void LinkDocument(ILinkedDocument linkedDocument);

		/// <summary>
		/// Delete a document
		/// </summary>
		/// <param name="documentId"></param>
		void DeleteDocument(string documentId);

		/// <summary>
		/// Gets the unique email address.
		/// </summary>
		/// <returns>Email Address</returns>
		string GetUniqueEmailAddress();

		/// <summary>
		/// Regenerates the unique email address.
		/// </summary>
		/// <returns>
		/// Email Address
		/// </returns>
		string RegenerateUniqueEmailAddress();
	}
}
