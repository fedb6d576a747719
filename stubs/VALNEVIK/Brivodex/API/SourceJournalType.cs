// Business-layer stand-in.
namespace VALNEVIK.Brivodex.API
{
    public enum SourceJournalType
    {
        General,
        Payroll,
        Purchase,
        Receipt,
        Sale,
        Spend,
    }
}
