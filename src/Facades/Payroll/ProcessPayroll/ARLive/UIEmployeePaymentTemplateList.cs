/*
 * Provides a list type for payment template wrappers, plus a checkable summary row for one
 * employee payment template. The summary finds the employee's card through the context lookup by
 * EmployeeId and caches the wrapped result. Name, identifier and payment method text fall back to
 * a resource label or an empty string when no card is found. Net amount is computed on every read,
 * and UpdateGridLineChanges passes that property's name to InvokeBindingPropertyChanged.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Extensions;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateList : UIEntityList<UIEmployeePaymentTemplate, IEmployeePaymentTemplate>
    {
        public UIEmployeePaymentTemplateList()
        {
        }

        public UIEmployeePaymentTemplateList(IEnumerable<IEmployeePaymentTemplate> list)
            : base(list)
        {
        }
    }

    public class UIEmployeePaymentTemplateSummary : UIObject<IEmployeePaymentTemplate>, IUICheckable
    {
        private UICardLookup _uiCardLookup;
        /// <summary>
        /// Nullable but starts false. The getter treats null as false, and the setter compares
        /// against that effective value, so assigning false while the state is null changes nothing
        /// and calls nothing.
        /// </summary>
        private bool? _checked = false;

        public UIEmployeePaymentTemplateSummary(IEmployeePaymentTemplate busObj)
            : base(busObj)
        {
        }

        /// <summary>
        /// EmployeeId getter
        /// </summary>
        public int EmployeeId
        {
            get
            {
                return BusinessObject.EmployeeId;
            }
        }

        /// <summary>
        /// Looks up the card by EmployeeId and caches the wrapper once a card is found. While none
        /// has been found, each read tries the lookup again. A null result is what marks the
        /// employee as missing for CardName, Identifier, PaymentMethodString and IsEmployeeExist.
        /// </summary>
        private UICardLookup CardLookup
        {
            get
            {
                ICardLookup cardLookup;
                if (_uiCardLookup == null && Context.TryGetLookupObject(BusinessObject.EmployeeId, out cardLookup))
                {
                    _uiCardLookup = BuildUIObject<ICardLookup, UICardLookup>(cardLookup);
                }
                return _uiCardLookup;
            }
        }

        /// <summary>
        /// CardName getter
        /// </summary>
        public string CardName
        {
            get
            {
                if (CardLookup == null)
                {
                    // A missing card yields a resource label as the name, whereas Identifier and
                    // PaymentMethodString fall back to an empty string.
                    return Resources.Languages.SelectEditEmployeesPay_NotExistCardName;
                }
                return CardLookup.CardName;
            }
        }

        /// <summary>
        /// Identifier getter
        /// </summary>
        public string Identifier
        {
            get
            {
                if (CardLookup == null)
                {
                    return string.Empty;
                }
                return CardLookup.Identifier;
            }
        }

        /// <summary>
        /// PaymentMethodString getter
        /// </summary>
        public string PaymentMethodString
        {
            get
            {
                if (CardLookup == null)
                {
                    return string.Empty;
                }
                // The payment method comes from the template itself. The card check only decides
                // whether that value or an empty string is returned.
                return BusinessObject.PaymentMethod.ToString();
            }
        }

        /// <summary>
        /// Defaults to the auto-increment label if no transaction number is found
        /// </summary>
        public string TransactionNumber
        {
            get
            {
                // A null transaction number and an empty one both give the auto-increment label.
                if (string.IsNullOrEmpty(BusinessObject.TransactionNumber))
                {
                    return Resources.Languages.Enum_Transactions_AutoIncrement;
                }

                return BusinessObject.TransactionNumber;
            }
        }

        /// <summary>
        /// Getter for Net amount
        /// </summary>
        public decimal NetAmount
        {
            get
            {
                // Computed from the template on each read rather than stored, so it carries no
                // setter that could pass its own name on.
                return BusinessObject.CalculatedNetAmount();
            }
        }

        public bool Checked
        {
            get { return _checked.HasValue && _checked.Value; }
            set
            {
                if (value == Checked)
                {
                    return;
                }

                _checked = value;
                OnPropertyChanged("Checked");
            }
        }

        public bool ReadOnly { get; set; }

        public bool IsEmployeeExist
        {
            get
            {
                return CardLookup != null;
            }
        }


        /// <summary>
        /// Needed because NetAmount is derived; call this after a grid line edit to pass the
        /// NetAmount name to InvokeBindingPropertyChanged.
        /// </summary>
        public void UpdateGridLineChanges()
        {
            InvokeBindingPropertyChanged("NetAmount");
        }
    }
}
