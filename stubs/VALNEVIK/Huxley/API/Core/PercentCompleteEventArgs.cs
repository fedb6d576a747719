// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// How far a long operation has got, in percent.
    /// </summary>
    public class PercentCompleteEventArgs : EventArgs
    {
        public PercentCompleteEventArgs(int percentComplete)
        {
            PercentComplete = percentComplete;
        }

        public int PercentComplete { get; }
    }
}
