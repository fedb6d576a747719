/*
 * Extends the superannuation fund container context with a session cache for the super products
 * list, a flag for a failed load of that list, and an ABN lookup.
 */
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Processes;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.Services.Security;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities.ARLive.ABN;
using VALNEVIK.Huxley.Utilities.ARLive.ABN.Manager;
using VALNEVIK.Huxley.UI.Model.Caching;
using VALNEVIK.Huxley.UI.Model.Core;
using VALNEVIK.Huxley.UI.Model.Facades.CreditTerms;
using VALNEVIK.Huxley.UI.Model.Facades.Preferences;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public interface ISuperannuationFundContext : IUIContainerBusinessContext<ISuperannuationFundContainer>
    {
        ILiveServicesSessionCache SuperProductsListStore { get; }
        bool FailedToLoadSuperProductsList { get; }

        /// <summary>
        /// Looks up the details for one ABN, which is passed as a string.
        /// </summary>
        AbnOnLineInformation GetAbnOnLineInformation(string abn);
    }
}
