// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public class BankValueObject
    {
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
