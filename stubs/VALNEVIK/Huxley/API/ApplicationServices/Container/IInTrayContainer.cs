// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// The documents of the in tray or attached to a record.
    /// </summary>
    public interface IInTrayContainer : IObjectContainer
    {
        List<IDocument> Documents { get; set; }
    }
}
