// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Banking
{
    public interface IBankFormatOption
    {
        BankFileFormats Type { get; }
        string FileExtension { get; }
    }
}
