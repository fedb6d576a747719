// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.IAPI.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// What every company file holds for its cards: three custom lists and three custom fields
    /// for each kind of card and for items, and the identifiers A to Z.
    /// </summary>
    public static class CardSeed
    {
        public static void Seed(CompanyFileData data)
        {
            var listTypes = new[] { CustomListType.CustomerCustomListType, CustomListType.SupplierCustomListType, CustomListType.EmployeeCustomListType, CustomListType.BankCustomListType, CustomListType.Item };
            var fieldTypes = new[] { CustomFieldType.CustomerCustomFieldType, CustomFieldType.SupplierCustomFieldType, CustomFieldType.EmployeeCustomFieldType, CustomFieldType.BankingCustomFieldType, CustomFieldType.Item };
            for (var index = 0; index < 3; index++)
            {
                foreach (var type in listTypes)
                {
                    data.Save(SetType.CustomListItem, Record.Create<ICustomList>(new Dictionary<string, object>
                    {
                        { nameof(ICustomList.Type), type },
                        { nameof(ICustomList.ListIndex), index },
                        { nameof(ICustomList.Name), "Custom List #" + (index + 1) },
                    }));
                }
                foreach (var type in fieldTypes)
                {
                    data.Save(SetType.CustomFieldItem, Record.Create<ICustomField>(new Dictionary<string, object>
                    {
                        { nameof(ICustomField.Type), type },
                        { nameof(ICustomField.FieldIndex), index },
                        { nameof(ICustomField.Name), "Custom Field #" + (index + 1) },
                    }));
                }
            }

            // The six price levels come once, whichever seed stores them first.
            for (var level = 1; level <= 6 && !data.List<IPriceLevel>(SetType.PriceLevelItem).Any(l => l.Index == level); level++)
            {
                data.Save(SetType.PriceLevelItem, Record.Create<IPriceLevel>(new Dictionary<string, object>
                {
                    { nameof(IPriceLevel.Index), level },
                    { nameof(IPriceLevel.Name), "Level " + (char)('A' + level - 1) },
                    { nameof(IPriceLevel.IsSystem), true },
                }));
            }

            for (var letter = 'A'; letter <= 'Z'; letter++)
            {
                data.Save(SetType.Tag, Record.Create<ITag>(new Dictionary<string, object>
                {
                    { nameof(ITag.Name), letter.ToString() },
                    { nameof(ITag.IsSystem), true },
                    { nameof(ITag.Label), string.Empty },
                }));
            }
        }
    }
}
