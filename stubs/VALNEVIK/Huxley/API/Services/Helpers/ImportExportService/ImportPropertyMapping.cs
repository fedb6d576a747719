// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Which column of an import file goes into which property; a column index of -1 maps none.
    /// </summary>
    public class ImportPropertyMapping
    {
        public string PropertyName { get; set; }

        public int ColumnIndex { get; set; } = -1;

        public string ColumnHeader { get; set; }
    }
}
