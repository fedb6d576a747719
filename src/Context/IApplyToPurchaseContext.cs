using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    ///   Apply To Purchase Context
    /// </summary>
    public interface IApplyToPurchaseContext : IUIContainerContext<IApplyToPurchaseContainer>
    {
        /// <summary>
        ///   Gets the discounts to print.
        /// </summary>
        List<IPurchaseEvent> DiscountPrintList { get; set; }

        /// <summary>
        /// Gets the new apply to purchase container object by linked purchase event id.
        /// </summary>
        /// <param name="linkPurchaseId">The linked purchase event id.</param>
        /// <returns>IApplyToPurchaseContainer</returns>
        IApplyToPurchaseContainer GetNewApplyToPurchaseContainerObject(int linkPurchaseId);

        /// <summary>
        /// Gets invoice purchase event container by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>IApplyToPurchaseContainer </returns>
        IApplyToPurchaseContainer GetReversalContainerObjectById(int id);

        /// <summary>
        /// Gets invoice purchase event container by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>IApplyToPurchaseContainer </returns>
        IApplyToPurchaseContainer GetApplyToPurchaseContainerObjectById(int id);
    }
}
