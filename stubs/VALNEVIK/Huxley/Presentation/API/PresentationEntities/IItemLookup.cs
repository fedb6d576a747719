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
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IItemLookup : ILookupKey
    {
        string ItemNumber { get; }

        string ItemName { get; }

        string ItemDescription { get; }

        bool UseDescription { get; }

        bool IsInactive { get; }

        bool IsPurchased { get; }

        bool IsSold { get; }

        bool IsInventoried { get; }

        double OnHand { get; }

        int? IncomeAccountId { get; }

        int? CostOfSalesAccountId { get; }

        int? ExpenseAccountId { get; }

        int? AssetAccountId { get; }

        int? DefaultReceiveLocationId { get; }
        int? DefaultSellLocationId { get; }
    }
}
