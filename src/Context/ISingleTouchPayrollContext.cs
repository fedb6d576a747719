/*
 * Declares a UI container context over an ISingleTouchPayrollContainer with one operation,
 * SendToStp, which takes the occurrence date and an auth token.
 */
using System;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ISingleTouchPayrollContext : IUIContainerContext<ISingleTouchPayrollContainer>
    {
        void SendToStp(DateTime dateOccured, string authToken);
    }
}
