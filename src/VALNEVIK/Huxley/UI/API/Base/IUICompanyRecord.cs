namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The company record of an open company file.
    /// </summary>
    public interface IUICompanyRecord
    {
        string CompanyName { get; }

        /// <summary>
        /// The company's address as one block of lines.
        /// </summary>
        string Address { get; }

        string PhoneNumber { get; }

        string FaxNumber { get; }

        string Email { get; }

        string ABN { get; }

        string ABNBranch { get; }
    }
}
