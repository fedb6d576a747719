using System;
using VALNEVIK.Huxley.UI.Decorators;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Raised before a decorator fault is reported, so a subscriber can cancel the report.
    /// </summary>
    public class DecoratorFaultingArgs : EventArgs
    {
        public DecoratorFaultingArgs(DecoratorFaultArgs faultArgs)
        {
            FaultArgs = faultArgs;
        }

        public DecoratorFaultArgs FaultArgs { get; }

        public bool Cancel { get; set; }
    }
}
