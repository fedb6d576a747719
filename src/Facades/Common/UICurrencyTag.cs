/*
 * Wraps a currency tag business object as a UI entity, adding nothing beyond the UIEntity base.
 */
using Huxley.Resources;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    public class UICurrencyTag : UIEntity<ICurrencyTag>
    {

        public UICurrencyTag(ICurrencyTag CurrencyTag)
            : base(CurrencyTag)
        {

        }
    }
}
