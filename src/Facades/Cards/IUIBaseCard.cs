/*
 * Declares enums for cards: designation, item price level, display amount and the number of
 * allocation accounts.
 */
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.BankFeeds;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public enum Designation
    {
        Company,
        Individual
    }

    /// <summary>
    /// BasePriceLevel is 0, so LevelA is 1 and LevelF is 6.
    /// </summary>
    public enum ItemPriceLevel
    {
        BasePriceLevel,
        LevelA,
        LevelB,
        LevelC,  
        LevelD,
        LevelE,
        LevelF
    }

    public enum DisplayAmount
    {
        Origin,
        Local
    }

    /// <summary>
    /// Each value equals its count, and Unknown is 0, which is the default.
    /// </summary>
    public enum NumberOfAllocationAccounts
    {
        Unknown = 0,
        One = 1,
        Two = 2,
        Three = 3
    }
}
