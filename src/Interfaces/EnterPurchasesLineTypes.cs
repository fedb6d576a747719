/*
 * Line kinds on a purchase: detail, header and subtotal lines.
 */
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public enum EnterPurchasesLineTypes { Details, Header, SubTotal }
}
