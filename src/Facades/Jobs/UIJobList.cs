namespace VALNEVIK.Huxley.UI.Model.Facades.Jobs
{
    #region

    using System.Collections.Generic;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    #endregion

    /// <summary>
    /// JobList
    /// </summary>
    public class UIJobList : UIEntityList<UIJob, IJob>
    {
        /// <summary>
        /// UIJobList
        /// </summary>
        public UIJobList()
        {
        }

        /// <summary>
        /// UIJobList
        /// </summary>
        /// <param name="JobList">JobList</param>
        public UIJobList(IEnumerable<IJob> JobList)
            : base(JobList)
        {
        }
    }
}
