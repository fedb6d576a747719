/*
 * Adds a query to the container context for sent email logs that returns the log projections for a
 * given container.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public interface ISendEmailLogContext : IUIContainerBusinessContext<ISentEmailLogContainer>
    {
        IList<ISentEmailLogProjection> GetEmailLogProjections(ISentEmailLogContainer sentEmailLog);
    }
}
