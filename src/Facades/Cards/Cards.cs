/*
 * Wraps business objects for the UI: supplier refund payment details, card images and ABN records,
 * each reading and writing its properties straight through BusinessObject. The refund wrapper
 * caches its payment method and builds it lazily from the stored id. Assigning a method writes the
 * id back, then assigns empty strings to the bank or card fields, or both, through detail wrappers
 * built over the same business object, chosen by the method type.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.API.Base;
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UISupplierRefundDetails : UIObject<IPaymentDetails>
    {
        /// <summary>
        /// Cached payment method wrapper; null means it has not been built yet or was cleared by
        /// assigning null.
        /// </summary>
        private UIPaymentMethod _paymentMethod;

        public string Notes
        {
            get
            {
                return BusinessObject.Notes;
            }
            set
            {
                BusinessObject.Notes = value;
            }
        }

        [BusinessEntityPropertyMapping("PaymentMethodId")]
        public UIPaymentMethod PaymentMethod
        {
            get
            {
                // Built only on the first read. Later reads return the cache even if
                // BusinessObject.PaymentMethodId is changed elsewhere. After assigning null, the
                // next read builds from id 0.
                if (_paymentMethod == null)
                {
                    _paymentMethod =
                        BuildUIObject<IIntPaymentMethodService, IPaymentMethod, UIPaymentMethod>(
                            BusinessObject.PaymentMethodId);
                }
                return _paymentMethod;
            }
            set
            {
                // The cache is set first, so the getter returns this exact instance rather than
                // rebuilding it from the id.
                _paymentMethod = value;
                if (value != null)
                {
                    BusinessObject.PaymentMethodId = value.Id;
                }
                else
                {
                    // A null method stores 0 and returns early, so no bank or card fields are
                    // reset.
                    BusinessObject.PaymentMethodId = default(int);
                    return;
                }

                // Cheque and bank transfer share the bank field set, which includes the cheque
                // number. Only those fields are emptied and card fields stay as they were.
                if (value.MethodType == PaymentType.Cheque ||
                    value.MethodType == PaymentType.BankTransfer)
                {
                    var bankDetails = new PaymentDetail.UIBankPaymentDetail(
                        BusinessObject as IBankPaymentDetails)
                        {
                            AccountName = string.Empty,
                            AccountNumber = string.Empty,
                            BankNumber = string.Empty,
                            ChequeNumber = string.Empty
                        };
                }
                else if (value.MethodType == PaymentType.Card)
                {
                    // Card methods empty only the card name and number, leaving any bank fields
                    // unchanged.
                    var cardDetails = new PaymentDetail.UICardPaymentDetails(
                        BusinessObject as ICardPaymentDetails)
                        {
                            CardName = string.Empty,
                            CardNumber = string.Empty
                        };
                }
                else
                {
                    // Any other method type empties both the bank and the card field sets.
                    var businessObject = BusinessObject;
                    var bankDetails = new PaymentDetail.UIBankPaymentDetail(
                        businessObject as IBankPaymentDetails)
                        {
                            AccountName = string.Empty,
                            AccountNumber = string.Empty,
                            BankNumber = string.Empty,
                            ChequeNumber = string.Empty
                        };
                    var cardDetails = new PaymentDetail.UICardPaymentDetails(
                        businessObject as ICardPaymentDetails)
                        {
                            CardName = string.Empty,
                            CardNumber = string.Empty
                        };
                }
            }
        }
    }

    /// <summary>
    /// Exposes a card's image for editing; the card it belongs to can only be read.
    /// </summary>
    public class UICardImage : UIEntity<ICardImage>
    {
        public UICardImage(ICardImage cardImage) : base(cardImage)
        {
        }

        /// <summary>
        /// Read-only here, so the owning card cannot be reassigned through this wrapper.
        /// </summary>
        public int CardId
        {
            get
            {
                return BusinessObject.CardId;
            }
        }

        public Image Image
        {
            get
            {
                return BusinessObject.Image;
            }
            set
            {
                BusinessObject.Image = value;
            }
        }
    }

    /// <summary>
    /// Exposes an ABN's number and branch as editable pass-through properties.
    /// </summary>
    public class UIABN : UIObject<IABN>
    {
        public UIABN(IABN abn) : base(abn)
        {
        }

        public string Number
        {
            get
            {
                return BusinessObject.Number;
            }
            set
            {
                BusinessObject.Number = value;
            }
        }

        public string Branch
        {
            get
            {
                return BusinessObject.Branch;
            }
            set
            {
                BusinessObject.Branch = value;
            }
        }
    }
}
