using System;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Framework.Exception
{
    /// <summary>
    /// An error raised by the UI model, identified by its <see cref="UIExceptionCode"/>.
    /// </summary>
    [Serializable]
    public class HuxleyUIException : System.Exception
    {
        public HuxleyUIException(UIExceptionCode code)
            : base(string.Format("UI model error: {0}.", code))
        {
            Code = code;
        }

        public UIExceptionCode Code { get; }
    }
}
