/*
 * Holds one pay liability row for a UI list as a standalone editable object, keeping its values in
 * private fields rather than on a wrapped business object. Each property setter stores a new value
 * and raises InvokeUIPropertyChanged only when that value differs from the stored one, so
 * assigning the same value is silent. Amount is stored without the reversal sign and is negated on
 * the way out while Reversal is set, so both reads and writes pass through that sign flip.
 */
#region Namespaces

using System;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIPayLiabilityInformation : UIObject<IUIPayLiabilityInformation>, IUICheckable
    {
        #region Private Fields

        /// <summary>
        /// Backing fields for the properties below; _amount holds the value before the reversal
        /// sign is applied, and _isReversal decides that sign.
        /// </summary>
        private int _id;
        private string _payrollCategoryName;
        private string _employeeName;
        private string _superannuationFundName;
        private decimal _amount;
        private int _cardId;
        private int _payrollCategoryId;
        private PayLiabilityType _liabilityType;
        private SuperannuationType _superannuationType;
        private DateTime _dateOccurred;
        private bool _isReversal;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts a blank row with zero ids and amount, empty strings, PayLiabilityType.None,
        /// SuperannuationType.Unknown and the date that DateUtility.TodayForClient returns.
        /// _isReversal and ReadOnly stay at their default of false.
        /// </summary>
        public UIPayLiabilityInformation()
        {
            _id = 0;
            _payrollCategoryName = string.Empty;
            _employeeName = string.Empty;
            _superannuationFundName = string.Empty;
            _amount = 0;
            _cardId = 0;
            _payrollCategoryId = 0;
            _liabilityType = PayLiabilityType.None;
            _superannuationType = SuperannuationType.Unknown;
            _dateOccurred = DateUtility.TodayForClient();
            Checked = false;
        }

        /// <summary>
        /// Fills every field straight from the arguments without raising change notifications.
        /// There is no reversal argument, so Reversal starts false and the amount is stored and
        /// read exactly as passed; setting Reversal afterwards flips the sign of what Amount
        /// returns. ReadOnly is left false.
        /// </summary>
        public UIPayLiabilityInformation(int id, string payrollCategoryName, string employeeName, string superannuationFundName, decimal amount, int cardId, int payrollCategoryId,
                                   PayLiabilityType liabilityType, SuperannuationType superannuationType, DateTime dateOccurred, bool isChecked)
        {
            _id = id;
            _payrollCategoryName = payrollCategoryName;
            _employeeName = employeeName;
            _superannuationFundName = superannuationFundName;
            _amount = amount;
            _cardId = cardId;
            _payrollCategoryId = payrollCategoryId;
            _liabilityType = liabilityType;
            _superannuationType = superannuationType;
            _dateOccurred = dateOccurred;
            Checked = isChecked;
        }

        #endregion

        #region Public Properties

        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    InvokeUIPropertyChanged("Id");
                }
            }
        }

        public string PayrollCategoryName
        {
            get { return _payrollCategoryName; }
            set
            {
                // String comparison here is by value, so replacing null with an empty string still
                // counts as a change and raises the event.
                if (_payrollCategoryName != value)
                {
                    _payrollCategoryName = value;
                    InvokeUIPropertyChanged("PayrollCategoryName");
                }
            }
        }

        public string EmployeeName
        {
            get { return _employeeName; }
            set
            {
                if (_employeeName != value)
                {
                    _employeeName = value;
                    InvokeUIPropertyChanged("EmployeeName");
                }
            }
        }

        public string SuperannuationFundName
        {
            get { return _superannuationFundName; }
            set
            {
                if (_superannuationFundName != value)
                {
                    _superannuationFundName = value;
                    InvokeUIPropertyChanged("SuperannuationFundName");
                }
            }
        }
        
        public decimal Amount
        {
            // With _amount at 100, this reads 100 normally and -100 once Reversal is true.
            get { return _isReversal ? -_amount : _amount; }
            set
            {
                // The value comes in read form, so on a reversed row it is flipped back before it
                // is compared and stored.
                decimal stored = _isReversal ? -value : value;
                // Example on a reversed row: assigning -50 stores 50, so reading back gives -50
                // again; the event fires only if 50 differs from what is already stored.
                if (_amount != stored)
                {
                    _amount = stored;
                    InvokeUIPropertyChanged("Amount");
                }
            }
        }

        /// <summary>
        /// Toggling this changes only the sign that Amount returns, not the stored _amount, and it
        /// raises no change notification for either property.
        /// </summary>
        public bool Reversal
        {
            get { return _isReversal; }
            set { _isReversal = value; }
        }

        public int CardId
        {
            get { return _cardId; }
            set
            {
                if (_cardId != value)
                {
                    _cardId = value;
                    InvokeUIPropertyChanged("CardId");
                }
            }
        }

        public int PayrollCategoryId
        {
            get { return _payrollCategoryId; }
            set
            {
                if (_payrollCategoryId != value)
                {
                    _payrollCategoryId = value;
                    InvokeUIPropertyChanged("PayrollCategoryId");
                }
            }
        }

        public PayLiabilityType LiabilityType
        {
            get { return _liabilityType; }
            set
            {
                if (_liabilityType != value)
                {
                    _liabilityType = value;
                    InvokeUIPropertyChanged("LiabilityType");
                }
            }
        }

        public SuperannuationType SuperannuationType
        {
            get { return _superannuationType; }
            set
            {
                if (_superannuationType != value)
                {
                    _superannuationType = value;
                    InvokeUIPropertyChanged("SuperannuationType");
                }
            }
        }

        public DateTime DateOccurred
        {
            get { return _dateOccurred; }
            set
            {
                if (_dateOccurred != value)
                {
                    _dateOccurred = value;
                    InvokeUIPropertyChanged("DateOccurred");
                }
            }
        }

        /// <summary>
        /// Checked and ReadOnly are plain auto-properties, so setting them raises no
        /// InvokeUIPropertyChanged; only Checked is set by the constructors.
        /// </summary>
        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }
        
        #endregion
    }
}
