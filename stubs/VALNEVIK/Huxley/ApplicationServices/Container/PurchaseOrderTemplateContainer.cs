// Business-layer stand-in.

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PurchaseOrderTemplateContainer : RecurringTransactionScheduleContainer
    {
    }
}
