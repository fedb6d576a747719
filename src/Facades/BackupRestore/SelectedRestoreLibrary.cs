/*
 * Selects the restore location: the local computer or network (0), or online (1).
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.BackupRestore
{
    public enum SelectedRestoreLibrary
    {
        MyComputerOrMyNetwork,
        Online
    }
}
