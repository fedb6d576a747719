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
        Customer,
        Employee,
        Personal,
        Supplier,
    }
}
