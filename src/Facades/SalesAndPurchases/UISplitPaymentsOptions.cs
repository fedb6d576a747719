/*
 * Serves as a UI facade over split-payment answers: a chosen option index, that option's text,
 * free text and an event type, all written straight through to the wrapped SplitPaymentsOptions.
 * Setting the index also looks up the matching localized wording in a fixed three-entry list. This
 * way the business object carries both the index and its text. Only index and free-text changes
 * raise property-changed notifications.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    public class SplitPaymentsOptions : ISplitPaymentsOptions
    {
        public SplitPaymentsFakeDoorTestingEventType EventType { get; set; }

        public int? PartPaymentOptionIndex { get; set; }

        public string PartPaymentOptionContent { get; set; }

        public string FreeText { get; set; }
    }

    public class UISplitPaymentsOptions : UIObject<SplitPaymentsOptions>
    {
        /// <summary>
        /// The list order defines the index mapping, so index 0, 1 and 2 select the first, second
        /// and third text. Each instance gets its own list.
        /// </summary>
        public List<string> RadioGroupOptionContents = new List<string>
        {
            Languages.SplitPayments_FakeDoorTesting_RadioGroupOptionContent1,
            Languages.SplitPayments_FakeDoorTesting_RadioGroupOptionContent2,
            Languages.SplitPayments_FakeDoorTesting_RadioGroupOptionContent3
        };

        public UISplitPaymentsOptions(SplitPaymentsOptions splitPaymentsOptions) : base(splitPaymentsOptions)
        {
        }

        [BusinessEntityPropertyMapping(nameof(SplitPaymentsOptions.PartPaymentOptionIndex))]
        public int? PartPaymentOptionIndex
        {
            get => BusinessObject.PartPaymentOptionIndex;
            set
            {
                if (BusinessObject.PartPaymentOptionIndex == value)
                {
                    return;
                }

                BusinessObject.PartPaymentOptionIndex = value;
                // For example, index 1 stores the second text, while null, -1 or 3 stores null, so
                // the content always matches the index set through here.
                BusinessObject.PartPaymentOptionContent =
                    value.HasValue && value.Value >= 0 && value.Value < RadioGroupOptionContents.Count
                        ? RadioGroupOptionContents[value.Value]
                        : null;
                InvokeUIPropertyChanged(nameof(PartPaymentOptionIndex));
            }
        }

        /// <summary>
        /// Sets the text directly without touching the index and without notifying, so after this
        /// the text need not match the index.
        /// </summary>
        public string PartPaymentOptionContent
        {
            get => BusinessObject.PartPaymentOptionContent;
            set
            {
                if (BusinessObject.PartPaymentOptionContent == value)
                    return;
                BusinessObject.PartPaymentOptionContent = value;
            }
        }

        [BusinessEntityPropertyMapping(nameof(SplitPaymentsOptions.FreeText))]
        public string FreeText
        {
            get => BusinessObject.FreeText;
            set
            {
                if (BusinessObject.FreeText == value)
                    return;
                BusinessObject.FreeText = value;
                InvokeUIPropertyChanged(nameof(FreeText));
            }
        }

        /// <summary>
        /// Carries no mapping attribute and raises no notification when changed.
        /// </summary>
        public SplitPaymentsFakeDoorTestingEventType EventType
        {
            get => BusinessObject.EventType;
            set
            {
                if (BusinessObject.EventType == value)
                    return;
                BusinessObject.EventType = value;
            }
        }
    }
}
