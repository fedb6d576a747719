/*
 * Mutable settings object for product activation. It holds the serial number, the confirmation
 * choice, the activation option, remaining days and the Loken values that UIActivationSettings
 * exposes to the UI.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation
{
    public class ActivationSettings : IActivationSettings
    {
        public string SerialNumber { get; set; }

        public bool AutomaticConfirmation { get; set; }

        public ActivationOptions ActivationOption { get; set; }

        public int RemainingDays { get; set; }

        public string Loken { get; set; }

        //Loken file path
        public string LokenFilePath { get; set; }
    }
}
