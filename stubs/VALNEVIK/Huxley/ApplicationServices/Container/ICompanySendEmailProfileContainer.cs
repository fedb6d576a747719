// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    /// <summary>
    /// The company's e-mail sending profile a screen edits.
    /// </summary>
    public interface ICompanySendEmailProfileContainer : IObjectContainer
    {
        ICompanySendEmailProfile CompanySendEmailProfile { get; set; }
    }
}
