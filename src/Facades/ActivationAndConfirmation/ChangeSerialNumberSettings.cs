/*
 * Holds the old and new serial numbers for a serial number change. UIChangeSerialNumberSettings
 * wraps this object.
 */
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation
{
    public class ChangeSerialNumberSettings : IChangeSerialNumberSettings
    {
        public string OldSerialNumber { get; set; }
        public string SerialNumber { get; set; }
    }
}
