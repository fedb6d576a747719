using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Context;

namespace VALNEVIK.Huxley.UI.Model
{
    /// <summary>
    /// Maps each view type to the context class that serves its screen.
    /// </summary>
    public static class UIContextMapping
    {
        private static readonly Dictionary<UIViewType, Type> ContextTypes = new Dictionary<UIViewType, Type>
        {
            { UIViewType.MdiParentView, typeof(MdiParentContext) },
            { UIViewType.HomeScreen, typeof(MdiParentContext) },
            { UIViewType.Welcome, typeof(WelcomeContext) },
            { UIViewType.UserLogin, typeof(UserLoginContext) },
            { UIViewType.PostLogin, typeof(PostLoginContext) },
            { UIViewType.CacheRefresh, typeof(CacheRefreshContext) },
            { UIViewType.JobDetail, typeof(JobDetailContext) },
            { UIViewType.JobList, typeof(JobListContext) },
            { UIViewType.JobBalances, typeof(JobBalancesContext) },
            { UIViewType.BalancesJob, typeof(BalancesJobContext) },
            { UIViewType.JobReimburse, typeof(JobReimburseContext) },
            { UIViewType.ActivityDetail, typeof(ActivityDetailContext) },
            { UIViewType.ActivityList, typeof(ActivityListContext) },
            { UIViewType.ActivityLog, typeof(ActivityLogContext) },
            { UIViewType.ActivitySlip, typeof(ActivitySlipContext) },
            { UIViewType.MultipleActivitySlip, typeof(MultipleActivitySlipContext) },
            { UIViewType.TimesheetEntry, typeof(TimesheetEntryContext) },
            { UIViewType.TimeBillingInvoice, typeof(TimeBillingInvoiceContext) },
        };

        /// <summary>
        /// The context class for the view type, or null when none is mapped.
        /// </summary>
        public static Type GetContextType(UIViewType viewType)
        {
            return ContextTypes.TryGetValue(viewType, out var contextType) ? contextType : null;
        }
    }
}
