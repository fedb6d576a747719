using System;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.OrderPurchase;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Represents a UI item-type line that can be used to create ReceiveItemEvents.
    /// Wraps a <see cref="IPurchaseOrderItemLine"/> business object.
    /// </summary>
    public class UIPurchaseOrderReceiveItemEventLine : UIPurchaseOrderItemLine
    {
        public IReceiveItemEventLine _iReceiveItemEventLine;


        /// <summary>
        /// Creates a new <see cref="UIPurchaseOrderReceiveItemEventLine"/> with an underlying business new <see cref="IPurchaseOrderItemLine"/>.
        /// </summary>
        public UIPurchaseOrderReceiveItemEventLine()
        {
        }

        /// <summary>
        /// Creates a new <see cref="UIPurchaseOrderReceiveItemEventLine"/> that wraps an <see cref="IPurchaseOrderItemLine"/>.
        /// </summary>
        /// <param name="purchaseOrderLine">The PurchaseOrder consumer item line that will be wrapped.</param>
        public UIPurchaseOrderReceiveItemEventLine(IPurchaseOrderItemLine purchaseOrderLine)
            : base(purchaseOrderLine)
        {
        }

        #region Instance properties
        
        public IReceiveItemEventService ReceiveItemEventService
        {
            get { return Context != null ? Context.CreateService<IReceiveItemEventService>() : null; }
        }

        #endregion //Instance properties

        #region Methods

        public void InjectReceiveItemEventLine(IReceiveItemEventLine receiveItemLine)
        {
            _iReceiveItemEventLine = receiveItemLine;
        }

        #endregion //Methods

        #region Object Properties

        /// <summary>
        /// Gets the IReceiveItemEventLine.
        /// </summary>
        public IReceiveItemEventLine ReceiveItemEventLine
        {
            get
            {
                if (_iReceiveItemEventLine == null)
                {
                    if (ReceiveItemEventService != null)
                    {
                        // Created lazily, and only when a context is available; without one this
                        // stays null.
                        _iReceiveItemEventLine = ReceiveItemEventService.GetNewLine();
                    }
                }

                return _iReceiveItemEventLine;
            }
        }

        /// <summary>
        /// Gets the tax service.
        /// </summary>
        private ITaxServiceLocal TaxService
        {
            // A new service is requested from the context on each access.
            get { return Context.CreateService<ITaxServiceLocal>(); }
        }
        #endregion // Object Properties


        #region Mapped Properties

        /// <summary>
        /// Gets or sets the unit count.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIReceiveItemEventLine), "UnitCount")]
        public override decimal ReceiveUnitCount
        {
            get
            {
                if (ReceiveItemEventLine != null)
                {
                    return ReceiveItemEventLine.UnitCount;
                }

                return 0;
            }
            set
            {
                // Unlike the getter, this does not check for null, so setting it without a context
                // and injected line throws.
                if (ReceiveItemEventLine.UnitCount != value)
                {
                    ReceiveItemEventLine.UnitCount = value;

                    // Calculate amounts.
                    if (IsForeignPurchase)
                    {
                        // Quantity is units already received plus this receipt; e.g. 2 + 3 at
                        // 10.00 with 10% discount gives 45.00.
                        AmountForeign = Quantity * UnitAmountForeign.GetValueOrDefault() * (1 - (PercentDiscount / 100));
                    }
                    else
                    {
                        Amount = Quantity * UnitAmount * (1 - (PercentDiscount / 100));
                    }

                    // Update tax if quantity is zero or the line is 100% discounted.
                    if ((Quantity == 0) || (PercentDiscount == 100))
                    {
                        //if tax is inclusive and line has a tax code transaction then Tax is fully discounted
                        if (!IsTaxExclusive && TaxCode != null)
                        {
                            TaxService.CreateTaxTransaction(TaxCode.BusinessObject, DateUtility.TodayForClient(), UnitAmount, IsTaxExclusive, true);
                        }
                    }

                    InvokeUIPropertyChanged(ObjectDescriber.GetName(() => ReceiveUnitCount));
                }
            }
        }

        public override decimal Quantity
        {
            // Read-only here: the line quantity is always units already received plus units being
            // received now.
            get { return UnitReceived + ReceiveUnitCount; }
        }
        #endregion //Mapped Properties

        public override void SetupItemLine()
        {
            // With nothing received yet the amount is forced to zero so it matches the extended
            // amount.
            if (Quantity == 0)
            {//need to change the Amount to equal extended amount
                if (IsForeignPurchase)
                {
                    AmountForeign = Quantity * UnitAmountForeign.GetValueOrDefault() * (1 - (PercentDiscount / 100));
                }
                else
                {
                    Amount = Quantity * UnitAmount * (1 - (PercentDiscount / 100));
                }
            }
        }
    }
}
