/*
 * Wraps an ETP details business object for binding and passes most properties straight through.
 * Dates are kept inside the SQL Server datetime range, and the range minimum stands for "no date".
 * Several int views re-map booleans and shift the ETP code enum by fixed offsets. BenefitType is
 * derived from EtpCode whenever a code is set, so EtpCode is the one value that the code, benefit
 * type and offset views all share.
 */
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;
using System;
using System.Data.SqlTypes;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEtpDetails : UIObject<IEtpDetails>
    {
        /// <summary>
        /// Subtracted from the stored code by EtpDeathCodeAsInt and added back by its setter; the
        /// multiple-benefit offset does the same for EtpMultipleCodeAsInt.
        /// </summary>
        public static int EtpCodeTypeDeathBenefitEnumOffset = 4;
        public static int EtpCodeTypeMultipleBenefitEnumOffset = 2;

        private static readonly EtpCodeType[] LifeBenefitEtpCodes = { EtpCodeType.ADisabilityBenefitAge60After30June1983, EtpCodeType.ADisabilityBenefitAgeUnder60 };
        private static readonly EtpCodeType[] MultipleBenefitEtpCodes = { EtpCodeType.MultipleBenefitComponentsAge60After30June1983, EtpCodeType.MultipleBenefitComponentsAgeUnder60 };

        public UIEtpDetails(IEtpDetails etpDetails) : base(etpDetails) { }

        public DateTime? PaymentDate
        {
            get
            {
                // Any date at or before SqlDateTime.MinValue (1 January 1753) reads as null, so
                // the minimum the setter stores for an unchecked date comes back as empty.
                return SqlDateTime.MinValue.Value >= BusinessObject.PaymentDate ? (DateTime?)null : BusinessObject.PaymentDate;
            }
            set
            {
                if (BusinessObject.PaymentDate != value)
                {
                    // if the initial value of the real life object is 1753, and the user un-checked the box, we want to store that initial value
                    // this makes sense because the backend utilises the PaymentDate property
                    if (value != null)
                    {
                        // Out-of-range dates are clamped to the SQL datetime bounds, with the
                        // incoming Kind passed along, instead of being stored as they are.
                        if (SqlDateTime.MinValue.Value > value)
                        {
                            BusinessObject.PaymentDate = SqlDateTime.MinValue.Value.ToKind(value.Value.Kind);
                            return;
                        }

                        if (SqlDateTime.MaxValue.Value < value)
                        {
                            BusinessObject.PaymentDate = SqlDateTime.MaxValue.Value.ToKind(value.Value.Kind);
                            return;
                        }

                        BusinessObject.PaymentDate = value.Value;
                    }
                    else
                    {
                        // Null is stored as the SQL minimum, so the getter returns null again on
                        // the next read.
                        BusinessObject.PaymentDate = SqlDateTime.MinValue.Value.ToKind(DateTimeKind.Unspecified);
                    }
                }
            }
        }

        public bool IsTransitional
        {
            get
            {
                return BusinessObject.IsTransitional;
            }
            set
            {
                BusinessObject.IsTransitional = value;
            }
        }

        public int IsTransitionalAsInt
        {
            get
            {
                // True reads as 0 and false as 1; the setter treats only 0 as true, so any other
                // number sets false.
                return IsTransitional ? 0 : 1;
            }

            set
            {
                IsTransitional = value == 0 ? true : false;
            }
        }

        public bool IsFromEarlyIncomeYear
        {
            get
            {
                return BusinessObject.IsFromEarlyIncomeYear;
            }
            set
            {
                BusinessObject.IsFromEarlyIncomeYear = value;
            }
        }

        public int IsFromEarlyIncomeYearAsInt
        {
            get
            {
                return IsFromEarlyIncomeYear ? 0 : 1;
            }

            set
            {
                IsFromEarlyIncomeYear = value == 0 ? true : false;
            }
        }

        private bool _isDeathBenefit = false;

        public int IsDeathBenefitAsInt
        {
            get
            {
                // Reads 0 when the flag was set through this property or when a death benefit type
                // is already stored, so a saved non-None DeathBenefit shows as selected.
                return _isDeathBenefit || DeathBenefit != DeathBenefitType.None
                    ? 0
                    : 1;
            }

            set
            {
                _isDeathBenefit = value == 0;

                // clear the DeathBenefit property the value is false
                if (!_isDeathBenefit && DeathBenefit != DeathBenefitType.None)
                {
                    DeathBenefit = DeathBenefitType.None;
                }
            }
        }

        public DeathBenefitType DeathBenefit
        {
            get
            {
                return BusinessObject.DeathBenefit;
            }

            set
            {
                BusinessObject.DeathBenefit = value;
            }
        }

        private static EtpBenefitType GetEtpBenefitTypeFromEtpCode(EtpCodeType etpCode)
        {
            if (LifeBenefitEtpCodes.Contains(etpCode))
            {
                return EtpBenefitType.Life;
            }

            if (MultipleBenefitEtpCodes.Contains(etpCode))
            {
                return EtpBenefitType.Multiple;
            }

            // Any code in neither list counts as disability, including values outside the enum's
            // named members.
            return EtpBenefitType.Disability;
        }

        private EtpBenefitType _benefitType = EtpBenefitType.NotSet;

        public EtpBenefitType BenefitType
        {
            get
            {
                // When a code is present the cached value is recomputed from it, so a BenefitType
                // set earlier lasts only while EtpCode is null.
                if (EtpCode != null)
                {
                    _benefitType = GetEtpBenefitTypeFromEtpCode(EtpCode.Value);
                }

                return _benefitType;
            }

            set
            {
                _benefitType = value;
                // Choosing NotSet also clears EtpCode, because otherwise the getter would
                // recompute a benefit type from the old code.
                if (value == EtpBenefitType.NotSet)
                {
                    EtpCode = null;
                }
            }
        }

        public int EtpCodeAsInt
        {
            get
            {
                // Null reads as 0, while the setter always stores a non-null code by casting the
                // int directly.
                return EtpCode == null
                    ? 0
                    : (int)EtpCode;
            }
            set
            {
                EtpCode = (EtpCodeType)value;
            }
        }

        public int EtpMultipleCodeAsInt
        {
            get
            {
                return EtpCode == null
                    ? 0
                    : (int)EtpCode - EtpCodeTypeMultipleBenefitEnumOffset;
            }
            set
            {
                // Example: value 1 stores code 3, and the getter reads back 3 - 2 = 1.
                EtpCode = (EtpCodeType)(value + EtpCodeTypeMultipleBenefitEnumOffset);
            }
        }

        public int EtpDeathCodeAsInt
        {
            get
            {
                if (EtpCode == null)
                {
                    return 0;
                }

                // Same scheme with the death offset: a stored code of 6 reads as 6 - 4 = 2.
                return (int)EtpCode.Value - EtpCodeTypeDeathBenefitEnumOffset;
            }

            set
            {
                EtpCode = (EtpCodeType)(value + EtpCodeTypeDeathBenefitEnumOffset);
            }
        }

        public EtpCodeType? EtpCode
        {
            get
            {
                return BusinessObject.EtpCode;
            }

            set
            {
                BusinessObject.EtpCode = value;
            }
        }
    }
}
