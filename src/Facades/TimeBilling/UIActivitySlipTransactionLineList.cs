/*
 * A typed list of UIActivitySlipTransactionLine facades over line entities, created empty or from
 * an IList passed to the base.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.TimeBilling
{
	using System.Collections;
    using System.Collections.Generic;
    using VALNEVIK.Huxley.API.Entities;
    using Base;

	public class UIActivitySlipTransactionLineList : UIEntityList<UIActivitySlipTransactionLine, IActivitySlipTransactionLine>
    {
        public UIActivitySlipTransactionLineList()
        {
        }

        public UIActivitySlipTransactionLineList(IList<IActivitySlipTransactionLine> list)
            : base(list)
        {
        }
    }
}
