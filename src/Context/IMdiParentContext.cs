/*
 * A screen context that must be disposed, reporting a version and whether the product is online.
 */
using System;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IMdiParentContext : IUIContext, IDisposable
    {
        Version Version { get; }

        bool IsOnlineProduct { get; }
    }
}
