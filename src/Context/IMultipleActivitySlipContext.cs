/*
 * UI contract for the multiple activity slip container.
 */
using System;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
	/// <summary>
	/// The container is loaded for one card id within a from/to date range.
	/// </summary>
	public interface IMultipleActivitySlipContext : IUIContainerBusinessContext<IMultipleActivitySlipContainer>
	{
        /// <summary>
        /// Gets the Container Object
        /// </summary>
        /// <returns></returns>
        IMultipleActivitySlipContainer GetContainerObject(int cardId, DateTime dateFrom, DateTime dateTo);
    }
}
