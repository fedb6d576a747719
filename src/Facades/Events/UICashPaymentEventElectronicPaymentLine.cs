/*
 * Wraps an electronic payment line of a cash payment event for the UI and exposes one
 * LinkedEventId that reads or writes whichever event id the wrapped object carries. The business
 * object may implement any of four source-line interfaces, and both LinkedEventId and
 * GetObjectByMapping test it against them in the same order. The mapping attributes on
 * LinkedEventId pair each interface with its own id property name, and GetObjectByMapping hands
 * back the wrapped object as the interface a mapping names, so the mapped property can be resolved
 * on it.
 */
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.SerializableParameters;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UICashPaymentEventElectronicPaymentLine : UICashPaymentEventLine, IUIObject<ICashPaymentEventElectronicPaymentLine> 
    {
        public UICashPaymentEventElectronicPaymentLine()
        {
        }

        public UICashPaymentEventElectronicPaymentLine(ICashPaymentEventElectronicPaymentLine busObj)
            : base(busObj)
        {
        }

        public void InjectBusinessObject(ICashPaymentEventElectronicPaymentLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// The as cast yields null rather than throwing when the base object is not an
        /// ICashPaymentEventElectronicPaymentLine.
        /// </summary>
        public new ICashPaymentEventElectronicPaymentLine BusinessObject
        {
            get { return base.BusinessObject as ICashPaymentEventElectronicPaymentLine; }
        }

        /// <summary>
        /// Each attribute ties LinkedEventId to a differently named id on one source-line type, so
        /// these four types must stay in step with the checks in the getter, the setter and
        /// GetObjectByMapping.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(ICashPaymentEventElectronicPaymentFromCashPaymentLine), "CashPaymentEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashPaymentEventElectronicPaymentFromPayBillLine), "PayBillEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashPaymentEventElectronicPaymentFromEmployeePaymentLine), "EmployeePaymentEventId")]
        [BusinessEntityPropertyMapping(typeof(ICashPaymentEventElectronicPaymentFromPayLiabilityLine), "PayLiabilityEventId")]
        public int LinkedEventId
        {
            get
            {
                // Checks run in order, so an object implementing more than one of these interfaces
                // reports the id of the first match.
                if (BusinessObject is ICashPaymentEventElectronicPaymentFromCashPaymentLine)
                    return (BusinessObject as ICashPaymentEventElectronicPaymentFromCashPaymentLine).CashPaymentEventId;
                
                if (BusinessObject is ICashPaymentEventElectronicPaymentFromPayBillLine)
                    return (BusinessObject as ICashPaymentEventElectronicPaymentFromPayBillLine).PayBillEventId;

                if (BusinessObject is ICashPaymentEventElectronicPaymentFromEmployeePaymentLine)
                    return (BusinessObject as ICashPaymentEventElectronicPaymentFromEmployeePaymentLine).EmployeePaymentEventId;

                if (BusinessObject is ICashPaymentEventElectronicPaymentFromPayLiabilityLine)
                    return (BusinessObject as ICashPaymentEventElectronicPaymentFromPayLiabilityLine).PayLiabilityEventId;

                // A null BusinessObject matches no is test, so it lands here just like a line of
                // any other kind.
                throw new System.Exception("Unknown type.");
            }
            set
            {
                // Exactly one id property is written, chosen in the same order as the getter so a
                // value set here reads back unchanged.
                if (BusinessObject is ICashPaymentEventElectronicPaymentFromCashPaymentLine)
                    (BusinessObject as ICashPaymentEventElectronicPaymentFromCashPaymentLine).CashPaymentEventId = value;

                else if (BusinessObject is ICashPaymentEventElectronicPaymentFromPayBillLine)
                    (BusinessObject as ICashPaymentEventElectronicPaymentFromPayBillLine).PayBillEventId = value;

                else if (BusinessObject is ICashPaymentEventElectronicPaymentFromEmployeePaymentLine)
                    (BusinessObject as ICashPaymentEventElectronicPaymentFromEmployeePaymentLine).EmployeePaymentEventId = value;

                else if (BusinessObject is ICashPaymentEventElectronicPaymentFromPayLiabilityLine)
                    (BusinessObject as ICashPaymentEventElectronicPaymentFromPayLiabilityLine).PayLiabilityEventId = value;

                else
                    throw new System.Exception("Unknown type.");
            }

        }

        /// <summary>
        /// When the mapping names one of the four interfaces but the object does not implement it,
        /// the as cast returns null here instead of falling through to the base lookup.
        /// </summary>
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            if (mapping.MappedType == typeof (ICashPaymentEventElectronicPaymentFromCashPaymentLine))
                return BusinessObject as ICashPaymentEventElectronicPaymentFromCashPaymentLine;

            if (mapping.MappedType == typeof(ICashPaymentEventElectronicPaymentFromPayBillLine))
                return BusinessObject as ICashPaymentEventElectronicPaymentFromPayBillLine;

            if (mapping.MappedType == typeof(ICashPaymentEventElectronicPaymentFromEmployeePaymentLine))
                return BusinessObject as ICashPaymentEventElectronicPaymentFromEmployeePaymentLine;

            if (mapping.MappedType == typeof(ICashPaymentEventElectronicPaymentFromPayLiabilityLine))
                return BusinessObject as ICashPaymentEventElectronicPaymentFromPayLiabilityLine;

            // Mapped types other than the four source-line interfaces are resolved by the base
            // class.
            return base.GetObjectByMapping(mapping);
        }
    }
}
