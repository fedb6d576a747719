// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPresentationLookupService : IServiceBase
    {
        IAccountLookup GetAccountLookupById(int id);

        ICardLookup GetCardLookupById(int id);

        ICommentLookup GetCommentLookupById(int id);

        ILocationLookup GetLocationLookupById(int id);

        IShippingMethodLookup GetShippingMethodLookupById(int id);

        IPayrollCategoriesLookup GetPayrollCategoryLookupById(int id);

        IReferralSourceLookup GetReferralSourceLookupById(int id);

        IPaymentMethodLookup GetPaymentMethodLookupById(int id);

        ITaxTableLookup GetTaxTableLookupById(int id);

        ISuperannuationFundLookup GetSuperannuationFundLookupById(int id);

        IItemLookup GetItemLookupById(int id);

        ICategoryLookup GetCategoryLookupById(int id);

        ICurrencyLookup GetCurrencyLookupById(int id);

        ICustomListValueLookup GetCustomListValueLookupById(int id);

        IEmploymentClassificationLookup GetEmploymentClassificationLookupById(int id);

        IJobLookup GetJobLookupById(int id);
        IItemActivityLookup GetTimeBillingSaleActivityLookupById(int activityId);
        IItemActivityLookup GetTimeBillingSaleItemLookupById(int itemId);
    }
}
