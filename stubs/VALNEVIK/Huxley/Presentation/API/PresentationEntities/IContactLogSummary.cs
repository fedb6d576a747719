// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IContactLogSummary
    {
        int Id { get; }
        string ContactName { get; }
        DateTime ContactDate { get; }
        DateTime? NextContactDate { get; }
        string Notes { get; }
        int ElapseTime { get; }
    }
}
