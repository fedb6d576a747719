/*
 * Exposes an IPayrollSettings business object to the UI. Most properties read and write straight
 * through to BusinessObject and raise no change notification of their own. DefaultSuperFund and
 * TaxTableRevisionDate are loaded on first read through services created from Context and are
 * cached in fields. The Fair Work statement and ESO option settings live only in facade fields and
 * raise InvokeUIPropertyChanged when they change.
 */
#region Using

using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive;
using System;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIPayrollSettings : UIEntity<IPayrollSettings>
    {
        #region [Constructor]
        public UIPayrollSettings(IPayrollSettings payrollSettings) : base(payrollSettings) { }
        #endregion

        #region [Properties]

        public int CurrentYear
        {
            get { return BusinessObject.CurrentYear; }
            set
            {
                BusinessObject.CurrentYear = value;
            }
        }

        public decimal HoursInWorkWeek
        {
            get { return BusinessObject.HoursInWorkWeek; }
            set
            {
                BusinessObject.HoursInWorkWeek = value;
            }
        }

        public int RoundNetPay
        {
            get { return BusinessObject.RoundNetPay; }
            set
            {
                BusinessObject.RoundNetPay = value;
            }
        }

        public string WithholdingPayerNumber
        {
            get { return BusinessObject.WithholdingPayerNumber; }
            set
            {
                BusinessObject.WithholdingPayerNumber = value;
            }
        }

        public int? DefaultSuperannuationFundId
        {
            get { return BusinessObject.DefaultSuperannuationFundId; }
            set { BusinessObject.DefaultSuperannuationFundId = value; }
        }

        public SuperRateAssistantState SuperRateAssistantExecutionState
        {
            get { return BusinessObject.SuperRateAssistantExecutionState; }
            set { BusinessObject.SuperRateAssistantExecutionState = value; }
        }

        /// <summary>
        /// Lazily builds the fund facade from DefaultSuperannuationFundId via
        /// ISuperannuationFundService.GetItemById and caches it. With no id, nothing is loaded and
        /// null is returned, and the lookup is tried again on the next read.
        /// </summary>
        public UISuperannuationFund DefaultSuperFund
        {
            get
            {
                if (_defaultFund == null)
                {
                    if (DefaultSuperannuationFundId.HasValue)
                    {
                        ISuperannuationFundService ss = Context.CreateService<ISuperannuationFundService>();
                        _defaultFund = BuildUIObject<ISuperannuationFund, UISuperannuationFund>(ss.GetItemById(DefaultSuperannuationFundId.Value));
                    }
                }
                return _defaultFund;
            }
            // Setting a fund also writes its Id to DefaultSuperannuationFundId, and setting null
            // clears the id, which keeps the two in step. Setting DefaultSuperannuationFundId
            // directly does not reset _defaultFund, so a previously cached fund is still returned.
            set
            {
                _defaultFund = value;

                if (_defaultFund != null)
                {
                    DefaultSuperannuationFundId = _defaultFund.Id;
                }
                else
                {
                    DefaultSuperannuationFundId = null;
                }
            }
        }

        /// <summary>
        /// Held only on this facade, not on BusinessObject; the early return keeps an unchanged
        /// value from raising the event.
        /// </summary>
        public bool HasFairWorkInformationStatementSetting
        {
            get { return _fwisSetting; }
            set
            {
                if (_fwisSetting == value)
                {
                    return;
                }

                _fwisSetting = value;
                InvokeUIPropertyChanged("HasFairWorkInformationStatementSetting");
            }
        }

        public string EsoOptionsSettings
        {
            get { return _esoOptionsSettings; }
            set
            {
                if (_esoOptionsSettings == value)
                {
                    return;
                }

                _esoOptionsSettings = value;
                InvokeUIPropertyChanged("EsoOptionsSettings");
            }
        }

        public DateTime? TaxTableRevisionDate
        {
            // Fetched once from ITaxTableService and cached; if the service returns null, the
            // field stays null and the service is called again on the next read.
            get
            {
                if (_taxTableRevisionDate == null)
                {
                    ITaxTableService taxTableSvc = Context.CreateService<ITaxTableService>();

                    _taxTableRevisionDate = taxTableSvc.GetTaxTableRevisionDate();
                }

                return _taxTableRevisionDate;
            }
        }

        #endregion

        #region [Fields]
        private bool _fwisSetting;
        private UISuperannuationFund _defaultFund;
        private DateTime? _taxTableRevisionDate;
        /// <summary>
        /// Starts with a fixed default text, so EsoOptionsSettings is never null until something
        /// assigns null.
        /// </summary>
        private string _esoOptionsSettings = "Always, send every time";

        #endregion
    }

}
