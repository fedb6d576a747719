/*
 * Indexes custom lists from 0 and custom field price levels from 1, so LevelA is 1 and LevelF is
 * 6.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.CustomLists
{
    public enum CustomListIndexType
    {
        CustomList1 = 0,
        CustomList2,
        CustomList3
    }

    public enum CustomFieldPriceLevelIndex
    {
        LevelA = 1,
        LevelB,
        LevelC,
        LevelD,
        LevelE,
        LevelF
    }
}
