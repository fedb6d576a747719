/*
 * The same three line kinds, used for sales.
 */
namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public enum EnterSalesLineTypes { Details, Header, SubTotal }
}
