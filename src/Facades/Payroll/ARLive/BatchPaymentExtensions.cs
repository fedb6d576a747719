/*
 * Turns a batch payment status into display text. A defined status code is mapped by its enum name
 * to a localisation key, and the status's own DefaultMessage is the fallback.
 */
using System;
using VALNEVIK.Huxley.API.MSuper;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive
{
    public static class BatchPaymentExtensions
    {
        public static string GetLocalisedText(this BatchPaymentStatus batchPaymentStatus, IUIProductProfile productProfile)
        {
            if (Enum.IsDefined(typeof(BatchPaymentStatusCode), batchPaymentStatus.Code))
            {
                var statusCodeString = Enum.GetName(typeof(BatchPaymentStatusCode), batchPaymentStatus.Code);
                // For example, a code named Paid gives the key Enum_BatchPaymentStatus_Paid.
                var localisationKey = "Enum_BatchPaymentStatus_" + statusCodeString;
                var localisedOutput = LocalisationUtils.GetLocalisedText(localisationKey, productProfile);
                // A null result, or one equal to the key itself, counts as untranslated, so
                // control falls through to DefaultMessage.
                if (localisedOutput != null && !localisationKey.Equals(localisedOutput))
                {
                    return localisedOutput;
                }
            }

            return batchPaymentStatus.DefaultMessage;
        }
    }
}
