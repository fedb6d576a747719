using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    /// <summary>
    /// A card row in the personalised letters list that can be ticked, exposing read-only values
    /// from the wrapped card summary.
    /// </summary>
    public class UICreatePersonalisedLettersSummary : UIObject<IPersonalisedLettersCardSummary>, IUICheckable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UICreatePersonalisedLettersSummary"/> class.
        /// </summary>
        /// <param name="summary">The summary.</param>
        public UICreatePersonalisedLettersSummary(IPersonalisedLettersCardSummary summary)
            : base(summary)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UICreatePersonalisedLettersSummary"/> is checked.
        /// </summary>
        /// <value><c>true</c> if checked; otherwise, <c>false</c>.</value>
        public bool Checked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UICreatePersonalisedLettersSummary"/> is readonly.
        /// </summary>
        /// <value><c>true</c> if readonly; otherwise, <c>false</c>.</value>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get { return BusinessObject.Id; }
        }

        /// <summary>
        /// Gets the name of the card.
        /// </summary>
        /// <value>The name of the card.</value>
        public string CardName
        {
            get { return BusinessObject.CardName; }
        }

        /// <summary>
        /// Gets the current balance.
        /// </summary>
        /// <value>The current balance.</value>
        public decimal? CurrentBalance
        {
            // Supplier and B2B supplier cards return no balance, so the column stays blank for
            // them while every other card type shows its stored balance.
            get { return Type == CardType.Supplier || Type == CardType.B2BSupplier ? null : (decimal?)BusinessObject.Balance; }
        }

        /// <summary>
        /// Gets the card type.
        /// </summary>
        /// <value>The type.</value>
        public CardType Type
        {
            get { return BusinessObject.Type; }
        }

        /// <summary>
        /// Gets the type of the string.
        /// </summary>
        /// <value>The type of the string.</value>
        public string StringType
        {
            get
            {
                // The type text is localised for the current product profile, so the same card
                // type can show different wording in different products.
                return Type.GetLocalisedText(Context.ProductProfile);
            }
        }
    }
}
