// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum CustomListType
    {
        BankCustomListType,
        CustomerCustomListType,
        EmployeeCustomListType,
        Item,
        SupplierCustomListType,
        Customer = CustomerCustomListType,
        Employee = EmployeeCustomListType,
        Personal = BankCustomListType,
        Supplier = SupplierCustomListType,
    }
}
