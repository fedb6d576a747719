/*
 * Context for referral sources. It adds nothing to the business-container base beyond the empty
 * container the base needs, so loading, saving and processing are all left to
 * UIContextBusinessContainer.
 */
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Const;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Event;
using VALNEVIK.Huxley.UI.Model.Facades.EventResult;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Items;
using VALNEVIK.Huxley.UI.Model.Facades.Update;
namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    ///     Context class for referral source
    /// </summary>
    public class ReferralSourceContext : UIContextBusinessContainer<IReferralSourceContainer, IReferralSourceContainerService>
    {
        /// <summary>
        ///     initialise context
        /// </summary>
        /// <param name="companyFile"></param>
        public ReferralSourceContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// Called by the base class when it needs a blank container. A new ReferralSourceContainer
        /// is created on every call, so no instance is shared between uses.
        /// </summary>
        protected override IReferralSourceContainer GetEmptyContainer()
        {
            return new ReferralSourceContainer();
        }
    }
}
