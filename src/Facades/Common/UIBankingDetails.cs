/*
 * Exposes the fields of a banking-details object for editing. Each property reads and writes
 * straight through to the business object. Equals compares two instances field by field. The
 * mapping attributes tie four properties to business-entity names; Detail1 to Detail3 have none.
 */
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Decorators;
using VALNEVIK.Huxley.UI.Model.Decorators.Application.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Settings;
using VALNEVIK.Huxley.UI.Model.Mapping.Application.Common;
using VALNEVIK.Huxley.UI.Resources;
using Huxley.Resources;
using VALNEVIK.Huxley.UI.Resources.UIExceptions;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    public class UIBankingDetails : UIObject<IBankingDetails>
    {
       public UIBankingDetails(IBankingDetails details) 
           : base(details)
        {
        }

        [BusinessEntityPropertyMapping("BankNumber")]
        public String BankNumber
        {
            get { return BusinessObject.BankNumber; }
            set { BusinessObject.BankNumber = value; }
        }

         [BusinessEntityPropertyMapping("AccountNumber")]
        public String AccountNumber
        {
            get { return BusinessObject.AccountNumber; }
            set { BusinessObject.AccountNumber = value; }
        }

         [BusinessEntityPropertyMapping("ABAAccountNumber")]
        public String ABAAccountNumber
        {
            get { return BusinessObject.ABAAccountNumber; }
            set { BusinessObject.ABAAccountNumber = value; }
        }

         [BusinessEntityPropertyMapping("AccountName")]
        public String AccountName
        {
            get { return BusinessObject.AccountName; }
            set { BusinessObject.AccountName = value; }
        }

        public String Detail1
        {
            get { return BusinessObject.Detail1; }
            set { BusinessObject.Detail1 = value; }
        }

        public String Detail2
        {
            get { return BusinessObject.Detail2; }
            set { BusinessObject.Detail2 = value; }
        }

        public String Detail3
        {
            get { return BusinessObject.Detail3; }
            set { BusinessObject.Detail3 = value; }
        }

        /// <summary>
        /// This is an overload, not an override of Equals(object), so collections and callers that
        /// use object equality do not use it.
        /// </summary>
        public bool Equals(UIBankingDetails bankingDetailsObject)
        {
            // Casting to object makes this a reference null check that ignores any == operator
            // defined for the type.
            if ((object)bankingDetailsObject == null)
            {
                return false;
            }

            // All seven strings must match with ordinal ==. Null equals null, but null differs
            // from an empty string; for example, AccountName "" against null returns false.
            if (BankNumber == bankingDetailsObject.BankNumber && 
                AccountNumber == bankingDetailsObject.AccountNumber && 
                ABAAccountNumber == bankingDetailsObject.ABAAccountNumber &&
                AccountName == bankingDetailsObject.AccountName &&
                Detail1 == bankingDetailsObject.Detail1 &&
                Detail2 == bankingDetailsObject.Detail2 &&
                Detail3 == bankingDetailsObject.Detail3)
            {
                return true;
            }

            return false; 
        }
    }
}
