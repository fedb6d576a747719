namespace VALNEVIK.Huxley.UI.Model.Facades.Users
{
    /// <summary>
    /// Used for the state of the check box when updating users
    /// </summary>
    public enum UserStatusUpdateState
    {
        /// <summary>
        /// Unchanged leaves the user's active state as it is.
        /// </summary>
        Unchanged,

        MakeActive,

        MakeInactive
    }
}
