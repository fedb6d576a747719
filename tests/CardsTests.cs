/*
 * Drives card screens and the lists around them on a freshly signed-in company file per test.
 * Those lists are comments, referral sources, shipping and payment methods, contact logs, custom
 * lists, identifiers, the card list, combined cards, letter searches and balances. A screen
 * context comes from GetNewContext, and its business object is wrapped in a UI facade that is
 * given the context and a validator. ProcessContainerObject then saves it. Handlers must be
 * attached before that call: SetContainerContents puts the edited object into the container, and
 * ProcessValidationMessages collects messages and sets Proceed false, so any message stops the
 * save. Results are read back through new contexts.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.UI.Model.Facades.Identifiers;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using Xunit;
using Record = VALNEVIK.Huxley.StandIn.Record;

namespace VALNEVIK.Huxley.Tests
{
    public class CardsTests
    {
        /// <summary>
        /// Opens the card screen on a new card of the type, lets the caller edit it through its
        /// facade (validated by the card service, as the screen binds it) and saves it.
        /// </summary>
        internal static int SaveNewCard(IUICompanyFile companyFile, CardType type, System.Action<UICard> edit)
        {
            // The context is disposed when the block ends, so SavedCardId is read before leaving
            // it.
            using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
            {
                var card = Facade(context, context.GetNewContainerObject(type).Card);
                edit(card);
                Save(context, card);
                return context.SavedCardId;
            }
        }

        /// <summary>
        /// The facade type is chosen by the card's type, and a Bank card gets a UIPersonal facade.
        /// Other types fall back to the plain UICard. Setting the context and the card service as
        /// validator makes the facade's ValidationResults reflect each property change.
        /// </summary>
        private static UICard Facade(CardContext context, ICard card)
        {
            UICard facade;
            switch (card.Type)
            {
                case CardType.Customer: facade = new UICustomer((ICustomer)card); break;
                case CardType.Supplier: facade = new UISupplier((ISupplier)card); break;
                case CardType.Bank: facade = new UIPersonal((IPersonal)card); break;
                case CardType.Employee: facade = new UIEmployee((IEmployee)card); break;
                default: facade = new UICard(card); break;
            }
            facade.SetContext(context);
            facade.SetValidator(context.CreateService<ICardService>());
            return facade;
        }

        /// <summary>
        /// Setting Proceed false means a save that raises any validation message is not carried
        /// through. The test below shows that this surfaces as a HuxleyUIException, with
        /// SavedCardId left at 0.
        /// </summary>
        private static void Save(CardContext context, UICard card)
        {
            // The handler hands over the facade's business object, so whatever the caller edited
            // on the facade is what gets saved.
            context.SetContainerContents += args => ((CardContainer)args.Container).Card = card.BusinessObject;
            context.ProcessValidationMessages += args => args.Proceed = false;
            context.ProcessContainerObject();
        }

        [Fact]
        public void CreatesACustomerCardRefusingAnEmptyCompanyNameAndLoadsItAgain()
        {
            var companyFile = Start.SignIn("Cards");
            using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
            {
                var customer = (UICustomer)Facade(context, context.GetNewContainerObject(CardType.Customer).Card);
                customer.DesignationType = Designation.Company;
                // A company-designated customer with an empty company name yields exactly one
                // result: the Required rule, at Error severity.
                customer.CompanyName = "";

                var result = customer.ValidationResults().Single();
                Assert.Equal((int)RuleCode.Required, result.PrimaryCode);
                Assert.Equal(Severity.Error, result.Severity);
                Assert.Throws<HuxleyUIException>(() => Save(context, customer));
                Assert.Equal(0, context.SavedCardId);

                customer.CompanyName = "Harbour Traders";
                // CardID on the facade is read back below as the card's Identifier.
                customer.CardID = "CUS001";
                Assert.Empty(customer.ValidationResults());
                Save(context, customer);
                Assert.NotEqual(0, context.SavedCardId);
            }

            using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
            {
                // Id 1 is asked for as the customer just saved, the first card in this file.
                var loaded = context.GetContainerObjectByType(CardType.Customer, 1).Card;
                Assert.Equal("Harbour Traders", loaded.CompanyName);
                Assert.Equal("CUS001", loaded.Identifier);
                Assert.NotNull(((ICustomer)loaded).SellingDetails);
                // A card with no transactions has a null last transaction date and zero average
                // days to pay.
                var history = ((UICustomer)Facade(context, loaded)).History;
                Assert.Null(history.LastTransactionDate);
                Assert.Equal(0, history.AverageDaysToPay);
            }
        }

        [Fact]
        public void CreatesAndEditsSupplierEmployeeAndPersonalCardsEachUnderItsOwnType()
        {
            var companyFile = Start.SignIn("CardTypes");
            // Each of the three types goes through the same create, edit and reload cycle; Bank is
            // edited through the UIPersonal facade.
            foreach (var type in new[] { CardType.Supplier, CardType.Employee, CardType.Bank })
            {
                var id = SaveNewCard(companyFile, type, card =>
                {
                    card.DesignationType = Designation.Individual;
                    card.LastName = "Moreau";
                    card.Name2 = "Ana";
                });
                Assert.NotEqual(0, id);

                using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
                {
                    var card = Facade(context, context.GetContainerObjectByType(type, id).Card);
                    // An individual's CardName is the last name, a comma and a space, then Name2:
                    // here that gives "Moreau, Ana".
                    Assert.Equal("Moreau, Ana", card.CardName);
                    card.LastName = "";
                    // Clearing the last name of an individual gives a single Required result.
                    Assert.Equal((int)RuleCode.Required, card.ValidationResults().Single().PrimaryCode);
                    card.LastName = "Moreau-Li";
                    Save(context, card);
                    // Saving a loaded card again keeps its id rather than creating a new card.
                    Assert.Equal(id, context.SavedCardId);
                }

                using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
                {
                    // A fresh context confirms that the card's Name holds the edited last name.
                    Assert.Equal("Moreau-Li", context.GetContainerObjectByType(type, id).Card.Name);
                }
                using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
                {
                    // Cards are found by type and id together, so the same id asked for as a
                    // Customer throws.
                    Assert.Throws<HuxleyUIException>(() => context.GetContainerObjectByType(CardType.Customer, id));
                }
            }
        }

        /// <summary>
        /// Saves what the screen filled in; the validation messages it raised come back.
        /// </summary>
        private static List<IUIValidationResult> Process<TContainer>(IUIContainerProcessContext<TContainer> context, System.Action<object> fill) where TContainer : class, API.Core.IObjectContainer
        {
            // Every message from every validation round is gathered here, so an empty list means
            // the save went through without complaint.
            var messages = new List<IUIValidationResult>();
            SetContainerContentsDelgate contents = args => fill(args.Container);
            // Refusing to proceed makes ProcessContainerObject throw HuxleyUIException, which the
            // catch below swallows so the messages can still be returned.
            ProcessValidationMessageDelegate validation = args => { messages.AddRange(args.ValidationMessages); args.Proceed = false; };
            context.SetContainerContents += contents;
            context.ProcessValidationMessages += validation;
            try
            {
                context.ProcessContainerObject();
            }
            catch (HuxleyUIException)
            {
            }
            finally
            {
                // Detaching both handlers lets callers reuse one context for several saves without
                // earlier fill actions running again.
                context.SetContainerContents -= contents;
                context.ProcessValidationMessages -= validation;
            }
            return messages;
        }

        /// <summary>
        /// A card saved again on the same screen updates the payroll details it saved first, so a
        /// pay run pays the employee once and the super choice list shows them once.
        /// </summary>
        [Fact]
        public void SavingAnEmployeeCardTwiceKeepsOnePayrollRecord()
        {
            var companyFile = Start.SignIn("CardSavedTwice");
            var employeeId = SaveNewCard(companyFile, CardType.Employee, card =>
            {
                card.IsIndividual = true;
                card.LastName = "Twice";
            });
            using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
            {
                var card = context.GetContainerObjectByType(CardType.Employee, employeeId).Card;
                // The payroll details are fetched separately from the card and saved with it in
                // the same container.
                var details = context.GetEmployeePayrollDetails(employeeId);
                details.PayFrequency = FrequencyOfPay.Weekly;
                // The first save sets a weekly pay frequency; the second, on the same context and
                // the same details object, changes only the hourly rate.
                Assert.Empty(PayRunTests.Save(context, c => { ((CardContainer)c).Card = card; ((CardContainer)c).EmployeePayrollDetails = details; }));
                details.HourlyRate = 30m;
                Assert.Empty(PayRunTests.Save(context, c => { ((CardContainer)c).Card = card; ((CardContainer)c).EmployeePayrollDetails = details; }));
            }

            var payRun = (ProcessPayrollContext)companyFile.GetNewContext(UIViewType.ProcessPayroll);
            // A weekly pay run finds one payment, not one per save.
            Assert.Single(payRun.GetContainerObjectByFilter(new ProcessPayrollFilter { PaymentFrequency = FrequencyOfPay.Weekly }).EmployeePayments);
            var choice = (PrintSuperannuationChoiceContext)companyFile.GetNewContext(UIViewType.PrintSuperannuationChoice);
            // The super choice list likewise holds a single employee.
            Assert.Equal("Twice", choice.GetContainerObject().Employees.Single().EmployeeName);
        }

        [Fact]
        public void KeepsCommentsRefusingAnEmptyDescription()
        {
            var companyFile = Start.SignIn("Comments");
            using (var context = (CommentContext)companyFile.GetNewContext(UIViewType.Comment))
            {
                var comment = new UIComment(context.GetNewContainerObject().Comment);
                // A description of only a space counts as empty and gets one Required message.
                comment.Description = " ";
                var messages = Process(context, c => ((CommentContainer)c).Comment = comment.BusinessObject);
                Assert.Equal((int)RuleCode.Required, messages.Single().PrimaryCode);

                comment.Description = "Thank you for your business";
                Assert.Empty(Process(context, c => ((CommentContainer)c).Comment = comment.BusinessObject));
            }

            using (var context = (CommentContext)companyFile.GetNewContext(UIViewType.Comment))
            {
                // After the one successful save, the comment list holds exactly one entry.
                var summary = new UICommentSummary(context.GetContainerObject().Comments.Single());
                Assert.Equal("Thank you for your business", summary.Description);
                // Loading by the summary's id on another new context returns the same comment.
                var comment = new UIComment(((CommentContext)companyFile.GetNewContext(UIViewType.Comment)).GetContainerObject(summary.Id).Comment);
                Assert.Equal(summary.Id, comment.Id);
            }

            SaveNewCard(companyFile, CardType.Customer, card =>
            {
                var selling = ((UICustomer)card).SellingDetails;
                // Id 1 is the comment saved above. The lookup resolves both its description and a
                // UIComment entity built from it.
                selling.SaleCommentId = 1;
                Assert.Equal("Thank you for your business", selling.SaleComment.Description);
                Assert.Equal("Thank you for your business", ((UIComment)selling.SaleComment.GetUIEntityFromLookup()).Description);
                card.CompanyName = "Harbour Traders";
            });
        }

        [Fact]
        public void KeepsReferralSourcesShippingMethodsAndPaymentMethodsInTheirLists()
        {
            var companyFile = Start.SignIn("Methods");
            using (var context = (ReferralSourceContext)companyFile.GetNewContext(UIViewType.ReferralSource))
            {
                // Each list entry is saved on its own context. The three lists are then read back
                // on new contexts, each holding the single entry.
                var source = new UIReferralSource(context.GetNewContainerObject().ReferralSource) { Description = "Newspaper" };
                Assert.Empty(Process(context, c => ((ReferralSourceContainer)c).ReferralSource = source.BusinessObject));
            }
            using (var context = (ShippingMethodContext)companyFile.GetNewContext(UIViewType.ShippingMethod))
            {
                var method = new UIShippingMethod(context.GetNewContainerObject().ShippingMethod) { Description = "Courier" };
                Assert.Empty(Process(context, c => ((ShippingMethodContainer)c).ShippingMethod = method.BusinessObject));
            }
            using (var context = (PaymentMethodContext)companyFile.GetNewContext(UIViewType.PaymentMethod))
            {
                var method = new UIPaymentMethod(context.GetNewContainerObject().PaymentMethod) { Description = "Card", MethodType = PaymentType.CreditCard };
                Assert.Empty(Process(context, c => ((PaymentMethodContainer)c).PaymentMethod = method.BusinessObject));
            }

            Assert.Equal("Newspaper", new UIReferralSourceSummary(((ReferralSourceContext)companyFile.GetNewContext(UIViewType.ReferralSource)).GetContainerObject().ReferralSources.Single()).Description);
            Assert.Equal("Courier", new UIShippingMethodSummary(((ShippingMethodContext)companyFile.GetNewContext(UIViewType.ShippingMethod)).GetContainerObject().ShippingMethods.Single()).Description);
            var payment = new UIPaymentMethodSummary(((PaymentMethodContext)companyFile.GetNewContext(UIViewType.PaymentMethod)).GetContainerObject().PaymentMethods.Single());
            Assert.Equal("Card", payment.Description);
            Assert.Equal(PaymentType.CreditCard, payment.MethodType);
        }

        [Fact]
        public void LogsAContactAgainstAStoredCardOnly()
        {
            var companyFile = Start.SignIn("Contacts");
            var cardId = SaveNewCard(companyFile, CardType.Customer, card => card.CompanyName = "Harbour Traders");
            // The separator comes from the current culture, so the time text typed and the text
            // expected both match whatever culture runs the test.
            var separator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;

            using (var context = (ContactLogContext)companyFile.GetNewContext(UIViewType.ContactLog))
            {
                // Card 999 was never saved, so the log is refused with a single RecordMissing
                // message.
                var log = new UIContactLog(context.GetNewContainerObject(999).ContactLog);
                var messages = Process(context, c => ((ContactLogContainer)c).ContactLog = log.BusinessObject);
                Assert.Equal((int)RuleCode.RecordMissing, messages.Single().PrimaryCode);
            }
            using (var context = (ContactLogContext)companyFile.GetNewContext(UIViewType.ContactLog))
            {
                var log = new UIContactLog(context.GetNewContainerObject(cardId).ContactLog);
                // A new log's contact date starts as today.
                Assert.Equal(System.DateTime.Today, log.ContactDate);
                log.ContactName = "Ana Moreau";
                log.ElapseTime = "1" + separator + "30";
                // A time typed as words is not a time: the 1:30 already entered stays.
                log.ElapseTime = "an hour";
                log.Notes = "Asked for a price list";
                Assert.Empty(Process(context, c => ((ContactLogContainer)c).ContactLog = log.BusinessObject));
            }
            using (var context = (ContactLogContext)companyFile.GetNewContext(UIViewType.ContactLog))
            {
                var log = new UIContactLog(context.GetContainerObject(1).ContactLog);
                // One hour thirty is stored as 60 + 30 = 90, and shown again with the hour padded
                // to two digits.
                Assert.Equal(90, log.BusinessObject.ElapseTime);
                Assert.Equal("01" + separator + "30", log.ElapseTime);
                Assert.Equal(cardId, log.BusinessObject.CardId);
            }
        }

        [Fact]
        public void ContactLogListShowsTheLatestContactFirst()
        {
            var companyFile = Start.SignIn("ContactList");
            var cardId = SaveNewCard(companyFile, CardType.Supplier, card => card.CompanyName = "Coastal Supplies");
            // The log from 10 days ago is saved first and the one from 2 days ago second, so the
            // list order below comes from the contact dates, not the save order.
            foreach (var days in new[] { 10, 2 })
            {
                using (var context = (ContactLogContext)companyFile.GetNewContext(UIViewType.ContactLog))
                {
                    var log = new UIContactLog(context.GetNewContainerObject(cardId).ContactLog) { ContactName = days + " days ago", ContactDate = System.DateTime.Today.AddDays(-days) };
                    Process(context, c => ((ContactLogContainer)c).ContactLog = log.BusinessObject);
                }
            }

            using (var context = (ContactLogListContext)companyFile.GetNewContext(UIViewType.ContactLogList))
            {
                var logs = context.GetContainerObject().ContactLogs.Select(l => new UIContactLogSummary(l)).ToList();
                Assert.Equal(new[] { "2 days ago", "10 days ago" }, logs.Select(l => l.ContactName));
                // A log saved with no elapsed time shows an empty string rather than a zero time.
                Assert.Equal(string.Empty, logs[0].ElapseTime);
            }
        }

        [Fact]
        public void RenamesCustomListsAndPriceLevelsRefusingABlankNameOrTheSameNameTwiceForOneCardType()
        {
            var companyFile = Start.SignIn("CustomLists");
            using (var context = (CustomListsFieldsandNamesContext)companyFile.GetNewContext(UIViewType.CustomListsFieldsandNames))
            {
                var container = context.GetContainerObject();
                // The local functions give the lists and fields of one card or item type,
                // materialised with ToList.
                IEnumerable<ICustomList> Lists(CustomListType type) => container.CustomLists.Where(l => l.Type == type).ToList();
                IEnumerable<ICustomField> Fields(CustomFieldType type) => container.CustomFields.Where(f => f.Type == type).ToList();
                var names = new UICustomListAndFieldsFlat(Lists(CustomListType.Customer), Lists(CustomListType.Supplier), Lists(CustomListType.Employee), Lists(CustomListType.Personal), Lists(CustomListType.Item),
                    Fields(CustomFieldType.Customer), Fields(CustomFieldType.Supplier), Fields(CustomFieldType.Employee), Fields(CustomFieldType.Personal), Fields(CustomFieldType.Item), container.PriceLevels);
                names.SetContext(context);
                var validator = (IValidator)context.CreateService<IIntCustomListService>();
                // The custom list service serves as the first two validators, and the price level
                // service as the third.
                names.SetValidators(validator, validator, (IValidator)context.CreateService<IIntPriceLevelService>());
                var results = new List<IUIValidationResult>();
                // Every validation status change is recorded, so the sequence of codes can be
                // checked in order.
                names.ValidationStatusChanged += (result, background) => results.Add(result);

                names.CustomerCustomList1 = "Region";
                names.SupplierCustomList2 = "Region";
                names.CustomerCustomList2 = "REGION";
                // The two "Region" names give code 0 because they sit on different card types.
                // "REGION" on a second customer list clashes with the first despite the different
                // case, giving CustomListSame.
                Assert.Equal(new[] { 0, 0, (int)UIValidationCode.CustomListSame }, results.Select(r => r.PrimaryCode));
                // Renaming the clashing list clears it before the names are saved.
                names.CustomerCustomList2 = "Industry";
                names.PriceLevelA = "Retail";
                names.SupplierCustomField1 = "Account Manager";

                // This save writes the valid names; the read-back after the block shows what was
                // stored.
                Process(context, c =>
                {
                    ((CustomListFieldsAndNamesContainer)c).CustomLists = container.CustomLists;
                    ((CustomListFieldsAndNamesContainer)c).PriceLevels = container.PriceLevels;
                    ((CustomListFieldsAndNamesContainer)c).CustomFields = container.CustomFields;
                });

                // A list, a field and a price level each need a name.
                results.Clear();
                names.CustomerCustomList3 = " ";
                names.SupplierCustomField2 = string.Empty;
                names.PriceLevelB = string.Empty;
                Assert.Equal(Enumerable.Repeat((int)RuleCode.Required, 3), results.Select(r => r.PrimaryCode));

                // The save is refused on those names (a list's or field's FormattedName, bound to the
                // same name, is told too), reports no success and stores none of them.
                var successes = 0;
                context.ProcessContainerSuccess += args => successes++;
                var refused = Process(context, c =>
                {
                    ((CustomListFieldsAndNamesContainer)c).CustomLists = container.CustomLists;
                    ((CustomListFieldsAndNamesContainer)c).PriceLevels = container.PriceLevels;
                    ((CustomListFieldsAndNamesContainer)c).CustomFields = container.CustomFields;
                });
                // Each refused object (one custom list, one custom field and one price level)
                // reports code 1001 on its Name property.
                Assert.Equal(new[] { (nameof(UICustomList), 1001), (nameof(UICustomField), 1001), (nameof(UIPriceLevel), 1001) },
                    refused.Where(r => r.PropertyName == "Name").Select(r => (r.UIObject.GetType().Name, r.PrimaryCode)));
                Assert.Equal(0, successes);
            }

            var lists = ((CustomListsValueContext)companyFile.GetNewContext(UIViewType.CustomListsValue)).GetContainerObject().CustomLists;
            // The two saved customer list names persist, and the third keeps its default because
            // its blank name was refused.
            Assert.Equal(new[] { "Region", "Industry", "Custom List #3" }, lists.Where(l => l.Type == CustomListType.Customer).OrderBy(l => l.ListIndex).Select(l => l.Name));
            var saved = ((CustomListsFieldsandNamesContext)companyFile.GetNewContext(UIViewType.CustomListsFieldsandNames)).GetContainerObject();
            // Levels with Index up to 2 are A, renamed to Retail, and B, which kept its default
            // after the refused blank.
            Assert.Equal(new[] { "Retail", "Level B" }, saved.PriceLevels.Where(p => p.Index <= 2).OrderBy(p => p.Index).Select(p => p.Name));
            // The supplier fields up to FieldIndex 1 are the saved name and the default kept after
            // the refused blank.
            Assert.Equal(new[] { "Account Manager", "Custom Field #2" }, saved.CustomFields.Where(f => f.Type == CustomFieldType.Supplier && f.FieldIndex <= 1).OrderBy(f => f.FieldIndex).Select(f => f.Name));
        }

        [Fact]
        public void ACardShowsItsCustomListLabelsAndTheListValueStoredOnIt()
        {
            var companyFile = Start.SignIn("CustomListValues");
            // No screen adds a value to a custom list: it comes with the file.
            var data = ((StandInCompanyFile)((UICompanyFile)companyFile).BusinessObject).Data;
            // The first customer list, ListIndex 0, is given the value "North" directly in the
            // file's data.
            var list = data.List<ICustomList>(SetType.CustomListItem).Single(l => l.Type == CustomListType.Customer && l.ListIndex == 0);
            data.Save(SetType.CustomListValue, Record.Create<ICustomListValue>(new Dictionary<string, object> { { "CustomListId", list.Id }, { "Value", "North" } }));

            var values = ((CustomListsValueContext)companyFile.GetNewContext(UIViewType.CustomListsValue)).GetContainerObject().CustomListValues;
            var cardId = SaveNewCard(companyFile, CardType.Customer, card =>
            {
                card.CompanyName = "Harbour Traders";
                // The card's first custom list value is set as a lookup built from the id of that
                // stored value.
                card.CustomListValue1 = card.BuildLookup<UICustomListValueLookup, ICustomListValueLookup>(values.Single().Id);
            });

            using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
            {
                var card = Facade(context, context.GetContainerObjectByType(CardType.Customer, cardId).Card);
                // With an empty set of list values injected, the labels fall back to the default
                // names followed by a colon.
                card.InjectCustomListValues(new ICustomListValue[0]);
                Assert.Equal(new[] { "Custom List #1:", "Custom List #2:", "Custom List #3:" }, new[] { card.CustomList1, card.CustomList2, card.CustomList3 });
                Assert.Equal(new[] { "Custom Field #1:", "Custom Field #2:", "Custom Field #3:" }, new[] { card.CustomField1, card.CustomField2, card.CustomField3 });
                // The value stored on the card still reads back as "North".
                Assert.Equal("North", card.CustomListValue1.Value);
            }
        }

        [Fact]
        public void LabelsIdentifiersAndTicksThemOnACard()
        {
            var companyFile = Start.SignIn("Identifiers");
            using (var context = (IdentifierContext)companyFile.GetNewContext(UIViewType.Identifier))
            {
                var container = context.GetIdentifierContainerObject();
                var identifiers = new UIIdentifier(new UITagList(container.Tags));
                // The identifier screen offers 26 system tags.
                Assert.Equal(26, identifiers.GetAllSystemTags().Count());
                identifiers.IdentifierA = "Wholesale";
                // The label "Wholesale" for identifier A is saved through the identifier
                // container's tags.
                Process(context, c => ((IdentifierContainer)c).Tags = container.Tags);
            }

            var tags = new UITagList(((IdentifierContext)companyFile.GetNewContext(UIViewType.Identifier)).GetIdentifierContainerObject().Tags);
            var labelled = new UIIdentifier(tags);
            Assert.Equal("Wholesale", labelled.IdentifierA);

            var cardId = SaveNewCard(companyFile, CardType.Customer, card =>
            {
                card.CompanyName = "Harbour Traders";
                // UICardIdentifier joins the saved labels to the card being edited, so ticking A
                // adds that tag to the card.
                new UICardIdentifier(labelled, card).IsCheckedIdentifierA = true;
            });
            var tagA = tags.Single(t => t.BusinessObject.Name == "A").Id;
            // The saved card carries exactly the id of the tag named A.
            Assert.Equal(new[] { tagA }, ((CardContext)companyFile.GetNewContext(UIViewType.Card)).GetContainerObjectByType(CardType.Customer, cardId).Card.Tags);
        }

        [Fact]
        public void CardListShowsEveryCardByItsFullNameWithItsBalance()
        {
            var companyFile = Start.SignIn("CardList");
            SaveNewCard(companyFile, CardType.Customer, card => card.CompanyName = "Harbour Traders");
            SaveNewCard(companyFile, CardType.Bank, card => { card.DesignationType = Designation.Individual; card.LastName = "Moreau"; card.Name2 = "Ana"; });

            using (var context = (CardListContext)companyFile.GetNewContext(UIViewType.CardList))
            {
                var cards = context.GetContainerObject().Cards.Select(c => new UICardBalance(c)).ToList();
                // The customer is listed by its company name and the personal card by "last name,
                // first name", in the order asserted here.
                Assert.Equal(new[] { "Harbour Traders", "Moreau, Ana" }, cards.Select(c => c.CardName));
                Assert.All(cards, c => Assert.Equal(0m, c.BusinessObject.CurrentBalance));
                var uid = ((CardContext)companyFile.GetNewContext(UIViewType.Card)).GetContainerObjectByType(CardType.Customer, cards[0].BusinessObject.Id).Card.UID.ToString();
                // GetCount is keyed by the card's UID as a string, and a card with no activity
                // counts 0.
                Assert.Equal(0, context.GetCount(new List<string> { uid })[uid]);
            }
        }

        [Fact]
        public void CombinesTwoCardsOfOneTypeMovingTheContactLogToThePrimaryCard()
        {
            var companyFile = Start.SignIn("Combine");
            var primaryId = SaveNewCard(companyFile, CardType.Customer, card => card.CompanyName = "Harbour Traders");
            var secondaryId = SaveNewCard(companyFile, CardType.Customer, card => card.CompanyName = "Harbour Traders Pty");
            var supplierId = SaveNewCard(companyFile, CardType.Supplier, card => card.CompanyName = "Coastal Supplies");
            using (var context = (ContactLogContext)companyFile.GetNewContext(UIViewType.ContactLog))
            {
                var log = new UIContactLog(context.GetNewContainerObject(secondaryId).ContactLog) { ContactName = "Ana" };
                Process(context, c => ((ContactLogContainer)c).ContactLog = log.BusinessObject);
            }

            using (var context = (CombinedCardsContext)companyFile.GetNewContext(UIViewType.CombinedCards))
            {
                var pair = new UICardPair(context.GetNewContainerObject().CardPair);
                pair.SetContext(context);
                pair.BusinessObject.PrimaryCardId = primaryId;
                // A customer cannot be combined with a supplier, so this gives a single
                // CardsNotCombinable message.
                pair.BusinessObject.SecondaryCardId = supplierId;
                Assert.Equal((int)RuleCode.CardsNotCombinable, Process(context, c => ((CombinedCardsContainer)c).CardPair = pair.BusinessObject).Single().PrimaryCode);

                // Clearing SecondaryCard and changing the id makes the next read load the new
                // secondary card.
                pair.SecondaryCard = null;
                pair.BusinessObject.SecondaryCardId = secondaryId;
                Assert.Equal("Harbour Traders Pty", pair.SecondaryCard.CompanyName);
                Assert.Empty(Process(context, c => ((CombinedCardsContainer)c).CardPair = pair.BusinessObject));
            }

            // After combining, the secondary card can no longer be loaded.
            Assert.Throws<HuxleyUIException>(() => ((CardContext)companyFile.GetNewContext(UIViewType.Card)).GetContainerObjectByType(CardType.Customer, secondaryId));
            // The contact log saved against the secondary card now belongs to the primary card.
            Assert.Equal(primaryId, ((ContactLogContext)companyFile.GetNewContext(UIViewType.ContactLog)).GetContainerObject(1).ContactLog.CardId);
        }

        [Fact]
        public void FindsCardsForPersonalisedLettersByTypeAndIdentifier()
        {
            var companyFile = Start.SignIn("Letters");
            var tags = new UIIdentifier(new UITagList(((IdentifierContext)companyFile.GetNewContext(UIViewType.Identifier)).GetIdentifierContainerObject().Tags));
            SaveNewCard(companyFile, CardType.Customer, card => { card.CompanyName = "Harbour Traders"; new UICardIdentifier(tags, card).IsCheckedIdentifierA = true; });
            SaveNewCard(companyFile, CardType.Customer, card => card.CompanyName = "Bayside Cafe");
            SaveNewCard(companyFile, CardType.Supplier, card => card.CompanyName = "Coastal Supplies");

            using (var context = (CreatePersonalisedLettersAdvancedSearchContext)companyFile.GetNewContext(UIViewType.CreatePersonalisedLettersAdvancedSearch))
            {
                // With no filter applied, the search finds all three cards.
                Assert.Equal(3, context.GetContainerObject().Cards.Count);
                // Filtering on identifier A leaves only the customer ticked with it.
                Process(context, c => ((CreatePersonalisedLettersAdvancedSearchContainer)c).Identifiers = "A");
                Assert.Equal("Harbour Traders", new UICreatePersonalisedLettersSummary(context.GetContainerObject().Cards.Single()).CardName);

                // This search sets only the card type, and the untagged supplier is found, so the
                // earlier identifier filter does not carry over.
                Process(context, c => ((CreatePersonalisedLettersAdvancedSearchContainer)c).CardType = CardType.Supplier);
                var supplier = new UICreatePersonalisedLettersSummary(context.GetContainerObject().Cards.Single());
                Assert.Equal("Coastal Supplies", supplier.CardName);
                // The supplier's summary has a null current balance.
                Assert.Null(supplier.CurrentBalance);
            }

            var filter = new UICreatePersonalisedLettersFilter { IsSelectedCard = true };
            // Choosing a selected card without naming one gives a Required result on the Card
            // property.
            Assert.Equal((int)UIValidationCode.Required, filter.ValidationResults().Single(r => r.PropertyName == "Card").PrimaryCode);
        }

        [Fact]
        public void CustomerAndSupplierBalancesListEachCardOfTheirKind()
        {
            var companyFile = Start.SignIn("Balances");
            SaveNewCard(companyFile, CardType.Customer, card => { card.CompanyName = "Harbour Traders"; ((UICustomer)card).SellingDetails.IsOnHold = true; });
            SaveNewCard(companyFile, CardType.Customer, card => card.CompanyName = "Bayside Cafe");
            SaveNewCard(companyFile, CardType.Supplier, card => card.CompanyName = "Coastal Supplies");

            using (var context = (BalancesCustomerContext)companyFile.GetNewContext(UIViewType.BalancesCustomer))
            {
                var customers = context.GetBalancesCustomerContainer().AgedAnalyses.Select(a => new UIAgedAnalysis(a)).ToList();
                // Customer names are upper-cased and sorted by name, so the cafe comes first
                // although it was saved second.
                Assert.Equal(new[] { "BAYSIDE CAFE", "HARBOUR TRADERS" }, customers.Select(c => c.CardName));
                Assert.Equal(new[] { false, true }, customers.Select(c => c.IsCreditOnHold));
                // CurrentBalance is a currency string in the current culture, while Period1Total
                // stays a decimal.
                Assert.Equal(0m.ToString("C2"), customers[1].CurrentBalance);
                Assert.Equal(0m, customers[1].Period1Total);
            }
            using (var context = (BalancesSupplierContext)companyFile.GetNewContext(UIViewType.BalancesSupplier))
            {
                Assert.Equal("COASTAL SUPPLIES", new UIAgedAnalysis(context.GetBalancesSupplierContainer().AgedAnalyses.Single()).CardName);
            }
        }

        [Fact]
        public void SupplierBalancesAgeEachBillByTheDaysItIsPastDue()
        {
            var companyFile = Start.SignIn("SupplierAgeing");
            var supplier = SaveNewCard(companyFile, CardType.Supplier, card => card.CompanyName = "Coastal Supplies");
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            // The bill is backdated 45 days before it is saved; the second bill is saved as of
            // today.
            var bill = PurchasesTests.NewBill(companyFile, context, supplier, 100m);
            bill.DateOccurred = System.DateTime.Today.AddDays(-45);
            PurchasesTests.Save(context, bill);
            PurchasesTests.SaveBill(companyFile, supplier, 20m);

            // Due on its date, the 45-day-old bill of 110 is 31-60 days past due; today's 22 is current.
            using (var balances = (BalancesSupplierContext)companyFile.GetNewContext(UIViewType.BalancesSupplier))
            {
                var analysis = new UIAgedAnalysis(balances.GetBalancesSupplierContainer().AgedAnalyses.Single());
                // The totals are listed from Period1 to Period4.
                Assert.Equal(new[] { 22m, 0m, 110m, 0m }, new[] { analysis.Period1Total, analysis.Period2Total, analysis.Period3Total, analysis.Period4Total });
            }
        }
    }
}
