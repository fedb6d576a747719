namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    /// <summary>
    /// Clone orders of the members cloned in sequence; All comes last.
    /// </summary>
    public static class CloneTargets
    {
        public const int Target1 = 1;
        public const int Target2 = 2;
        public const int Target3 = 3;
        public const int All = int.MaxValue;
    }
}
