namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// The command centre tab a form is launched from.
    /// </summary>
    public enum CommandCentreTabType
    {
        Accounts,
        Banking,
        Sales,
        TimeBilling,
        Purchases,
        Payroll,
        Inventory,
        CardFile
    }
}
