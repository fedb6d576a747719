namespace VALNEVIK.Huxley.UI.Model.Facades.ItemRegisters
{
    using System.Threading;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
    using VALNEVIK.Huxley.Utilities;

    /// <summary>
    /// Item register UI entity
    /// </summary>
    public class UIItemRegister : UIEntity<IItemRegister>
    {
        #region Instance Fields

        /// <summary>
        /// Tracks edits to the five figure properties only; Month and Year changes do not set it.
        /// </summary>
        private bool _isItemRegisterDirty;
        private string _periodDescription;

        #endregion

        /// <summary>
        /// Initializes a new instance of the UIItemRegister class
        /// </summary>
        /// <param name="itemRegister">Item register</param>
        public UIItemRegister(IItemRegister itemRegister)
            : base(itemRegister)
        {
            this._isItemRegisterDirty = false;
        }

        #region Properties

        /// <summary>
        /// UI inventory item
        /// </summary>
        public UIItem InventoryItem { get; set; }
        /// <summary>
        /// Is bought item
        /// </summary>
        public bool IsBoughtItem
        {
            get
            {
                // Throws if InventoryItem has not been assigned; it must be set before any figure
                // is read.
                return this.InventoryItem.IsBought;
            }
        }

        /// <summary>
        /// Is sold item
        /// </summary>
        public bool IsSoldItem
        {
            get
            {
                return this.InventoryItem.IsSold;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is item register dirty
        /// </summary>
        public bool IsItemRegisterDirty
        {
            get
            {
                return this._isItemRegisterDirty;
            }
        }

        /// <summary>
        /// Check whether the value is editable based on the date
        /// </summary>
        public bool IsValueEditable
        {
            // Only months that have fully passed are editable: in March 2024, February 2024 and
            // all of 2023 are, March 2024 is not.
            get
            {
                var currentDate = DateUtility.TodayForClient.Invoke();

                if (this.Year < currentDate.Year)
                {
                    return true;
                }
                else if (this.Year == currentDate.Year && this.Month < currentDate.Month)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Localised Period Description.
        /// </summary>
        public string PeriodDescription
        {
            get
            {
                // Cached on first read, so a later change to Month or to the UI culture is not
                // reflected.
                if (this._periodDescription == null)
                {
                    var currentCulture = Thread.CurrentThread.CurrentUICulture;
                    // Month must be 1 to 12; MonthNames has a 13th entry that is empty for
                    // Gregorian calendars.
                    this._periodDescription = currentCulture.DateTimeFormat.MonthNames[this.Month - 1];
                }

                return this._periodDescription;
            }
        }

        /// <summary>
        /// Gets or sets purchased Units.
        /// </summary>
        public decimal? PurchaseUnits
        {
            get
            {
                // Hidden (null) when the item is not bought; otherwise a missing value shows as 0.
                return !this.IsBoughtItem ? null : (decimal?)this.BusinessObject.PurchaseUnits.GetValueOrDefault(0.0m);
            }

            set
            {
                // The setter stores whatever it is given and marks the register dirty even when
                // the value is unchanged or the item is not bought.
                this.BusinessObject.PurchaseUnits = value;
                this._isItemRegisterDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets sold units.
        /// </summary>
        public decimal? SoldUnits
        {
            get
            {
                // Null when the item is not sold, otherwise missing values read as 0.
                return !this.IsSoldItem ? null : (decimal?)this.BusinessObject.SoldUnits.GetValueOrDefault(0.0m);
            }

            set
            {
                this.BusinessObject.SoldUnits = value;
                this._isItemRegisterDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets purchased Amount.
        /// </summary>
        public decimal? PurchaseAmount
        {
            get
            {
                return !this.IsBoughtItem ? null : (decimal?)this.BusinessObject.PurchaseAmount.GetValueOrDefault(0.0m);
            }

            set
            {
                this.BusinessObject.PurchaseAmount = value;
                this._isItemRegisterDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets sold Amount.
        /// </summary>
        public decimal? SoldAmount
        {
            get
            {
                return !this.IsSoldItem ? null : (decimal?)this.BusinessObject.SoldAmount.GetValueOrDefault(0.0m);
            }

            set
            {
                this.BusinessObject.SoldAmount = value;
                this._isItemRegisterDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets cost Of Sales.
        /// </summary>
        public decimal? CostOfSales
        {
            get
            {
                // Cost of sales follows the sold flag, not the bought flag.
                return !this.IsSoldItem ? null : (decimal?)this.BusinessObject.CostOfSales.GetValueOrDefault(0.0m);
            }

            set
            {
                this.BusinessObject.CostOfSales = value;
                this._isItemRegisterDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the month.
        /// </summary>
        /// <value>
        /// The month.
        /// </value>
        public int Month
        {
            get
            {
                return this.BusinessObject.Month;
            }

            set
            {
                this.BusinessObject.Month = value;
            }
        }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>
        /// The year.
        /// </value>
        public int Year
        {
            get
            {
                return this.BusinessObject.Year;
            }

            set
            {
                this.BusinessObject.Year = value;
            }
        }

        /// <summary>
        /// Item Id
        /// </summary>
        public int ItemId
        {
            get
            {
                return this.BusinessObject.ItemId;
            }
        }

        #endregion
    }
}
