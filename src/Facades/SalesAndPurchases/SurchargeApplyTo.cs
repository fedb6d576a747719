/*
 * Names who a surcharge applies to, either the customer or the business.
 */
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    public enum SurchargeApplyTo { Customer, Business }
}
