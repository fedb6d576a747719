// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;

namespace VALNEVIK.Huxley.API.Services.Helpers.SendToAccountant
{
    /// <summary>
    /// What goes to the accountant: the financial year and months, the accountant's card, the
    /// files and the message.
    /// </summary>
    public interface ISendToAccountantSettings
    {
        int SelectedFY { get; set; }

        int StartReportingMonth { get; set; }

        int EndReportingMonth { get; set; }

        bool Is13Period { get; set; }

        SendToAccountantOption InformationRequired { get; set; }

        int? LinkAccountantCardId { get; set; }

        string MyeFileName { get; set; }

        string ZipFileName { get; set; }

        string EmailAddress { get; set; }

        string Subject { get; set; }

        string Message { get; set; }

        SendToAccountantAction Action { get; set; }
    }
}
