/*
 * Declares the handler signature for a company name change, which takes only the event args.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.EasySetupAssistant
{
    public delegate void CompanyNameChangedEventHandler(CompanyNameChangedEventArgs e);
}
