using System;

namespace VALNEVIK.Huxley.UI.Decorators
{
    /// <summary>
    /// Raised before a decorator fault is reported, so a subscriber can cancel the report.
    /// </summary>
    public class DecoratorFaultingArgs : EventArgs
    {
        public DecoratorFaultingArgs(DecoratorFaultArgs fault)
        {
            Fault = fault;
        }

        public DecoratorFaultArgs Fault { get; }

        public bool Cancel { get; set; }
    }
}
