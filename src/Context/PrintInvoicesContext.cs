using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Enums.OnlinePayments;
using System.Windows.Forms;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context class for the PrintInvoices container.
    /// <remarks>This class was generated from the context template.</remarks>
    /// </summary>
      public class PrintInvoicesContext : UIContextBusinessContainer<IPrintInvoicesContainer, IPrintInvoicesContainerService>, IPrintInvoicesContext
    {

        /// <summary>
        /// This is a plain flag with no use in this class; other code sets it and reads it.
        /// </summary>
        public bool IsPrintInvoiceEmailContext { get; set; }
        /// <summary>
        /// Constructor that initializes a new instance from type <see cref="T:PrintInvoicesContext" />.
        /// </summary>
        /// <param name="companyFile"></param>
        public PrintInvoicesContext(IUICompanyFile companyFile) : base(companyFile) {}

        /// <summary>
        /// Gets a new instance of type <see cref="T:IPrintInvoicesContainer" /> that does not contain any state.
        /// </summary>
        /// <returns></returns>
        protected override IPrintInvoicesContainer GetEmptyContainer()
        {
            return new PrintInvoicesContainer();
        }

        /// <summary>
        /// Gets a composite object from the <see cref="IPrintInvoicesContainer" /> object.
        /// </summary>
        /// <returns></returns>
        public IPrintInvoicesContainer GetPrintInvoicesBothContainer(IInvoiceSummaryFilter printFilter, IInvoiceSummaryFilter emailFilter)
        {
            // Unlike the other getters here, this returns the container as it is, which may be
            // null, instead of throwing.
            InvokeContainerGet(() => ContainerService.GetPrintInvoicesBothContainer(GetCacheState(), printFilter, emailFilter));
            return GetContainerObject();
        }
        #region Secure Invoicing
        /// <summary>
        /// Determines whether the Secure Invoicing Notification should be displayed.
        /// </summary>
        /// <returns>true if Secure Indoicing Notification is enabled, false otherwise.</returns>
        /// <remarks>
        /// Secure Invoicing Notification is enabled if all the followings are true:
        /// - The current country is Australia
        /// - The current file is an online file
        /// - The company is not finalized for OnlinePayment
        /// </remarks>
        public bool IsSecureInvoicingNotificationEnabled()
        {
            // ComplianceRegion.Australia is the receiver of the comparison, so a null
            // ComplianceRegion gives false instead of throwing.
            var isRegionAustralia = ComplianceRegion.Australia.Equals(ComplianceRegion);
            var isOnlineFile = IsOnlineFile;
            var isFinalized = OnlineRegistration.OnlinePaymentsRegistrationStatus == OnlinePaymentsRegistrationStatus.AchCompleted;
            var isRestricted = OnlineRegistration.OnlinePaymentsRegistrationStatus == OnlinePaymentsRegistrationStatus.Restricted;
            var isExpired = OnlineRegistration.OnlinePaymentsRegistrationStatus == OnlinePaymentsRegistrationStatus.Expired;
            var shareEmail = InvoiceControls.ShareEmail;
            var shareEmailGracePeriodEndDate = InvoiceControls.GracePeriodEndDate;
            // Grace period means sharing email is on but no end date has been recorded yet.
            var isOnGracePeriod = shareEmail && !shareEmailGracePeriodEndDate.HasValue;

            // The notice shows only for online files in Australia. It is hidden when registration
            // is complete, when sharing email is on with the registration restricted or expired,
            // or during the grace period.
            return isRegionAustralia && isOnlineFile &&
                   !(isFinalized ||
                   (shareEmail && (isRestricted || isExpired)) ||
                   isOnGracePeriod);
        }
        /// <summary>
        /// Generate the content of the Secure Invoice Notification
        /// </summary>
        /// <param name="linkAction">Action to be taken when the user clicks the hyper link</param>
        /// <param name="remainedDays">Remained days, valid only when the restricted mode is off.</param>
        /// <returns>
        /// a set of values to display in the Secure Invoice Notification:
        /// 1. The content title
        /// 2. The message displayed above the context action buttons
        /// 3. The context action buttons
        ///</returns>
        public Tuple<string, List<BodyItem>, List<ModalDialogButton>> BuildSecureInvoicingDialogContent(Action linkAction, int remainedDays)
        {
            // With ShareEmail off the restricted notice is built and remainedDays is ignored.
            if (!InvoiceControls.ShareEmail) return BuildRestrictedNotificationDialogContent(linkAction);

            return BuildNonRestrictedNotificationDialogContent(remainedDays, linkAction);
        }
        /// <summary>
        /// Generate the content of the Secure Invoice Notification when the restricted mode is on
        /// </summary>
        /// <param name="linkAction">Action to be taken when the user clicks the hyper link</param>
        /// <returns>
        /// a set of values to display in the Secure Invoice Notification:
        /// 1. The content title
        /// 2. The message displayed above the context action buttons
        /// 3. The context action buttons
        ///</returns>
        private Tuple<string, List<BodyItem>, List<ModalDialogButton>> BuildRestrictedNotificationDialogContent(Action linkAction)
        {
            // The flag is named restrictedMode, but the value passed on is the share-email state.
            // False here picks the restricted title and the Cancel button.
            const bool restrictedMode = false;
            // BuildDialogTitle ignores the day count when the flag is false, so zero is only a
            // filler value.
            var remainedDays = 0;
            var title = BuildDialogTitle(restrictedMode, remainedDays);
            var diaglogMessage = BuildRestrictedDialogMessage(linkAction);
            var buttons = BuildDialogButtons(restrictedMode);

            return new Tuple<string, List<BodyItem>, List<ModalDialogButton>>(title, diaglogMessage, buttons);
        }
        /// <summary>
        /// Generate the content of the Secure Invoice Notification when the restricted mode is off
        /// </summary>
        /// <param name="linkAction">Action to be taken when the user clicks the hyper link</param>
        /// <param name="remainedDays">Remained days, valid only when the restricted mode is off.</param>
        /// <returns>
        /// a set of values to display in the Secure Invoice Notification:
        /// 1. The content title
        /// 2. The message displayed above the context action buttons
        /// 3. The context action buttons
        ///</returns>
        private Tuple<string, List<BodyItem>, List<ModalDialogButton>> BuildNonRestrictedNotificationDialogContent(int remainedDays, Action linkAction)
        {
            // True selects the non-restricted title, which has remainedDays formatted into it, and
            // the Ignore button.
            const bool restrictedMode = true;

            var title = BuildDialogTitle(restrictedMode, remainedDays);
            var diaglogMessage = BuildNonRestrictedDialogMessage(linkAction);
            var buttons = BuildDialogButtons(restrictedMode);

            return new Tuple<string, List<BodyItem>, List<ModalDialogButton>>(title, diaglogMessage, buttons);
        }
        /// <summary>
        /// Calculate and build the title of the Secure Invoice Notification
        /// </summary>
        /// <param name="shareEmailControl">The status of the system control.</param>
        /// <param name="remainedDays">Remained day, applicable only when the status of the system control is enabled</param>
        /// <returns>The string to be displayed as the title of the Secure Invoice notification</returns>
        private string BuildDialogTitle(bool shareEmailControl, int remainedDays)
        {
            if (!shareEmailControl) return Resources.Languages.EmailInvoices_SecureInvoicing_RestrictedNotificationDialog_Title;

            // The resource string is expected to have a {0} placeholder for the days; for example,
            // 14 fills in "14".
            return string.Format(Resources.Languages.EmailInvoices_SecureInvoicing_NonRestrictedNotificationDialog_Title, remainedDays);
        }
        /// <summary>
        /// Generate the message of the Secure Invoicing Notification when the restricted mode is off.
        /// </summary>
        /// <param name="linkAction">Action to be taken when the user clicks the hyper link</param>
        /// <returns>The list of message content to be displayed</returns>
        private List<BodyItem> BuildNonRestrictedDialogMessage(Action linkAction)
        {
            return new List<BodyItem>
            {
                new BodyItem
                {
                    Paragraph = Resources.Languages.EmailInvoices_SecureInvoicing_NonRestrictedNotificationDialog_Paragraph_1
                },
                new BodyItem
                {
                    Paragraph = Resources.Languages.EmailInvoices_SecureInvoicing_NonRestrictedNotificationDialog_LinkText,
                    Links = new List<LinkItem>
                    {
                        new LinkItem
                        {
                            LinkText = Resources.Languages.SecureInvoicingMessageBox_HelpLinkText,
                            LinkAction = linkAction
                        }
                    }
                }
            };
        }
        /// <summary>
        /// Generate the message of the Secure Invoicing Notification when the restricted mode is on.
        /// </summary>
        /// <param name="linkAction">Action to be taken when the user clicks the hyper link</param>
        /// <returns>The list of message content to be displayed</returns>
        private List<BodyItem> BuildRestrictedDialogMessage(Action linkAction)
        {
            return new List<BodyItem>
            {
                new BodyItem
                {
                    Paragraph = Resources.Languages.SecureInvoicingMessageBox_Expired_Content_Paragraph_1
                },
                new BodyItem
                {
                    Paragraph = Resources.Languages.SecureInvoicingMessageBox_Expired_Content_Paragraph_2,
                    Links = new List<LinkItem>
                    {
                        new LinkItem
                        {
                            LinkText = Resources.Languages.SecureInvoicingMessageBox_HelpLinkText,
                            LinkAction = linkAction
                        },
                        new LinkItem
                        {
                            LinkText = Resources.Languages.SecureInvoicingMessageBox_MyAccountLinkText,
                        }
                    }
                }
            };
        }
        /// <summary>
        /// Generate the content buttons of the Secure Invoicing Notification.
        /// </summary>
        /// <param name="shareEmailControl">The status of the system control.</param>
        /// <returns>A list of buttons of the Secure Invoice Notification</returns>
        private List<ModalDialogButton> BuildDialogButtons(bool shareEmailControl)
        {
            // The first button is always "Upgrade now", with OK as the default button. The second
            // button changes with the share-email state.
            return new List<ModalDialogButton>
            {
                new ModalDialogButton
                {
                    Text = Resources.Languages.SecureInvoicingMessageBox_UpgradeNow,
                    DialogResult = DialogResult.OK,
                    IsDefaultButton = true
                },
                new ModalDialogButton
                {
                    Text = shareEmailControl ? Resources.Languages.EmailInvoices_SecureInvoicing_NonRestrictedNotificationDialog_IngoreButtonText : Resources.Languages.EmailInvoices_SecureInvoicing_RestrictedNotificationDialog_CancelButtonText,
                    DialogResult = shareEmailControl ? DialogResult.Ignore : DialogResult.Cancel,
                    IsCancelButton = !shareEmailControl
                }
            };
        }
        #endregion
    }
}
