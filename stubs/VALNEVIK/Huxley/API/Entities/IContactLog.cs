// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;
namespace VALNEVIK.Huxley.API.Entities
{
    public interface IContactLog : IAggregateRoot
    {
        int CardId { get; set; }
        string ContactName { get; set; }
        DateTime ContactDate { get; set; }
        DateTime? NextContactDate { get; set; }
        string Notes { get; set; }
        int ElapseTime { get; set; }
    }
}
