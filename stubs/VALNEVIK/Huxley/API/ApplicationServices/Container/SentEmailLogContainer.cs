// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public class SentEmailLogContainer : ISentEmailLogContainer
    {
        public DateTime? FromDate { get; set; }
    
        public DateTime? ToDate { get; set; }
    }
}
