/*
 * Exposes a tax code lookup entry for display and resolves it to a full UITaxCode on demand.
 * RateText gives a fixed short label for consolidated codes and shows consolidated purchase rates
 * as negative percentages. Through IConvertible, only a conversion to UITaxCode succeeds,
 * returning the resolved entity; every other conversion throws NotSupportedException.
 */
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.TaxCodes
{
    public class UITaxCodeLookup : UIObject<ITaxCodeLookup>, IDomainObjectLookup, IConvertible
    {
        /// <summary>
        /// This is the full tax code, built on the first call to GetUIEntityFromLookup and reused
        /// after that.
        /// </summary>
        private UITaxCode domainObject;

        public UITaxCodeLookup(ITaxCodeLookup obj) : base(obj)
        {
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string Code
        {
            get { return BusinessObject.Code; }
        }

        public string Description
        {
            get { return BusinessObject.Description; }
        }

        public double Rate
        {
            get { return BusinessObject.Rate; }
        }

        public string RateText
        {
            get
            {
                // Consolidated codes show a resource text instead of any rate.
                if (IsConsolidated)
                {
                    return Resources.Languages.TaxCode_Consolidated_ShortDescription;
                }
                else if (BusinessObject.CodeType == TaxCodeType.ConsolidatedPurchaseTruncated || BusinessObject.CodeType == TaxCodeType.ConsolidatedPurchaseRounded)
                {
                    // A positive rate on a consolidated purchase code is negated, so 12.5 formats
                    // as -12.5%. Zero or negative rates fall through to the plain format
                    // unchanged.
                    if (Rate > 0)
                        return string.Format("{0:0.####\\%}", (0 - Rate));
                }
                // The escaped percent sign is a literal, so the rate is not multiplied by 100. For
                // example, 7.25 gives 7.25%, and at most four decimals are kept.
                return string.Format("{0:0.####\\%}", Rate);
            }
        }

        public bool IsConsolidated
        {
            get { return BusinessObject.IsConsolidated; }
        }

        /// <summary>
        /// The identity is the lookup's tax code id.
        /// </summary>
        public override int? GetIdentity()
        {
            return Id;
        }

        public IUIEntity GetUIEntityFromLookup()
        {
            if (domainObject == null)
            {
                // The code is loaded by the lookup's id through the base class helper, using
                // ITaxCodeService.
                domainObject = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.Id);
            }
            return domainObject;
        }

        #region IConvertible Members

        TypeCode IConvertible.GetTypeCode()
        {
            return TypeCode.Object;
        }

        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            // UITaxCode is the only supported target type, and the result is the same cached
            // entity GetUIEntityFromLookup returns.
            if (conversionType == typeof(UITaxCode))
            {
                return GetUIEntityFromLookup();
            }
            throw new NotSupportedException();
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
