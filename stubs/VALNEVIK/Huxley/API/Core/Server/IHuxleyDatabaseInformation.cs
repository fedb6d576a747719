// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core.Server
{
    public interface IHuxleyDatabaseInformation
    {
        string ServerName { get; set; }

        string InstanceName { get; set; }

        string DatabaseName { get; set; }

        string FormattedDataBaseInfo { get; }

        HuxleyMetaData MetaData { get; }
    }
}
