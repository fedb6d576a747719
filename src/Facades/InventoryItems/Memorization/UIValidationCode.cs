namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Memorization
{
    /// <summary>
    /// Validation codes of the inventory move screens, as codes of the UI model.
    /// </summary>
    public static class UIValidationCode
    {
        public const VALNEVIK.Huxley.UI.API.Enums.UIValidationCode InvenventMovePostDatedAlert =
            VALNEVIK.Huxley.UI.API.Enums.UIValidationCode.InvenventMovePostDatedAlert;
    }
}
