namespace VALNEVIK.Huxley.UI.Model.Facades.Users.UAC
{
    /// <summary>
    /// Reports errors met while working with user roles.
    /// </summary>
    public static class HuxleyErrorReportHandler
    {
    }
}
