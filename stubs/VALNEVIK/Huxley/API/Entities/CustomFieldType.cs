// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum CustomFieldType
    {
        BankingCustomFieldType,
        CustomerCustomFieldType,
        EmployeeCustomFieldType,
        Item,
        SupplierCustomFieldType,
        Customer,
        Employee,
        Personal,
        Supplier,
    }
}
