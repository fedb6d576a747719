/*
 * Empty class whose only use here is as UICheckInCompanyFile's business-object type argument.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Sync
{
    public class CheckInCompanyFile
    {
    }
}
