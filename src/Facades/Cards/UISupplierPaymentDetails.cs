/*
 * Wraps a supplier's payment details for the UI: electronic payment flag, remittance method,
 * email, fax and bank details. Plain values pass straight through to the business object.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UISupplierPaymentDetails : UIEntity<ISupplierPaymentDetails>
    {
        public UISupplierPaymentDetails(ISupplierPaymentDetails supplierPaymentDetails)
            : base(supplierPaymentDetails)
        {}

        public bool PayElectronically
        {
            get { return BusinessObject.PayElectronically; }
            set { BusinessObject.PayElectronically = value; }
        }

        public UIDocumentAction RemittanceMethod
        {
            // Converted both ways through UIDocumentActionMethods between the business action type
            // and the UI enum.
            get { return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.RemittanceMethod); }
            set { BusinessObject.RemittanceMethod = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value); }
        }

        public string Email
        {
            get { return BusinessObject.Email; }
            set { BusinessObject.Email = value; }
        }

        public string Fax
        {
            get { return BusinessObject.Fax; }
            set { BusinessObject.Fax = value; }
        }

        public UIBankingDetails BankDetails
        {
            // Banking details are rebuilt as a UIBankingDetails wrapper on every read, and the
            // property has no setter.
            get { return BuildUIObject<Huxley.API.ValueObjects.IBankingDetails, UIBankingDetails>(BusinessObject.BankDetails); }
        }
    }
}
