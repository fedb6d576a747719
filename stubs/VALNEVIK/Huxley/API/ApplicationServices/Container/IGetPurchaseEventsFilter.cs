// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IGetPurchaseEventsFilter
    {
    }
}
