using System.Linq;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Context;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    public class SalesTests
    {
        [Fact]
        public void SalesNumberingKeepsTheNextNumberSetButNotAnEmptyOne()
        {
            var companyFile = Start.SignIn("SalesNumbering");
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                var numbering = context.GetContainerObject();
                Assert.False(numbering.UseSeparateNumbering);
                Assert.Equal("00000001", numbering.NextNumbers[IdentifierSequenceEventType.Sale]);

                // The finding is on the container, which no screen field shows: the save just does not happen.
                AccountsTests.Save<ISalesNumberingContainer>(context, c => c.NextNumbers[IdentifierSequenceEventType.Sale] = " ");
            }
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                Assert.Equal("00000001", context.GetContainerObject().NextNumbers[IdentifierSequenceEventType.Sale]);
            }
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                AccountsTests.Save<ISalesNumberingContainer>(context, c => c.NextNumbers[IdentifierSequenceEventType.Sale] = "INV00100");
            }
            using (var context = (SalesNumberingContext)companyFile.GetNewContext(UIViewType.SalesNumbering))
            {
                var numbering = context.GetContainerObject();
                Assert.Equal("INV00100", numbering.NextNumbers[IdentifierSequenceEventType.Sale]);
                Assert.Equal("INV00100", numbering.NextNumbers[IdentifierSequenceEventType.Order]);
            }
        }
    }
}
