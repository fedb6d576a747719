// Business-layer stand-in.
namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// A fault the online file service reports.
    /// </summary>
    public class MaintenanceInProgressFault
    {
    }
}
