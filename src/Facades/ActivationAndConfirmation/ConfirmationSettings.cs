/*
 * Mutable settings object for product confirmation. Two derived properties decide whether
 * confirming by phone uses the confirmation code or the data file id.
 */
using VALNEVIK.Huxley.API.Configuration;

namespace VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation
{
    public class ConfirmationSettings : IConfirmationSettings
    {
        public string ConfirmationCode { get; set; }

        public int DataFileId { get; set; }

        public string SerialNumber { get; set; }

        public bool AutomaticConfirmation { get; set; }

        public ConfirmationOptions ConfirmationOption { get; set; }

        public int RemainingDays { get; set; }

        public string Loken { get; set; }

        public string LokenFilePath { get; set; }

        public bool UseConfirmationCodeWhenConfirmByPhone
        {
            // A DataFileId of 0 is taken to mean there is no data file id, so the confirmation
            // code is used instead.
            get { return DataFileId == 0; }
        }

        public string ConfirmationCodeOrDataFileId
        {
            // For example, DataFileId 0 returns ConfirmationCode, and DataFileId 42 returns "42".
            get { return UseConfirmationCodeWhenConfirmByPhone ? ConfirmationCode : DataFileId.ToString(); }
        }

        public ProductCode RequestedProductCode { get; set; }
    }
}
