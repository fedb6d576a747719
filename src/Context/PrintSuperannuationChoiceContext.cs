/*
 * Ties the superannuation choice form printing container to its service in a business-container
 * context built from a company file.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;


namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A context which executes actions that require the use of an PrintSuperannuationChoiceFormContainer
    /// </summary>
    public class PrintSuperannuationChoiceContext :
        UIContextBusinessContainer<IPrintSuperannuationChoiceFormContainer, IPrintSuperannuationChoiceFormContainerService>
    {
        public PrintSuperannuationChoiceContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        protected override IPrintSuperannuationChoiceFormContainer GetEmptyContainer()
        {
            // Each call returns a fresh instance with no rules or data injected.
            return new PrintSuperannuationChoiceFormContainer();
        }
    }
}
