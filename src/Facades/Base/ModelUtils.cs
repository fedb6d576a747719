using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Framework.Mapping.Descriptor;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Collections;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using System.Text.RegularExpressions;
using VILogging = VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base
{
    /// <summary>
    /// This class aims to provide extension methods for common operations performed at the UI Model layer
    /// Most of the method are in place to hide away the complexity of having to deal with multiple different UIObjects
    /// The main idea behind is to reduce the learning curve of the UIObjects to a UI Developer so that they do not need
    /// not to bother about picking which UIObject to use for a particular business object, and vise versa. Also they should not bother
    /// about passing in the UIContext to be used for a UIObject since business directive <See cref="UI-Model-Layer-Architecture"/> dictates
    /// that the UiContext must be injected to UIObject after it has been constructed. So that instead of doing:
    /// 
    /// employee.Contact.Name = "asfs";
    /// 
    /// UI Developer would have to do
    /// 
    /// EmployeeUIObject employeeUIObject = new EmployeeUIObject(employee);
    /// employeeUIObject.InjectContext(context);           ---- This becomes redundant with 
    /// employeeUIObject.Contact.Name = "asfs";
    /// 
    /// Please extend this class as you see need to develop this class following the same basic idea.
    /// </summary>
    public static class ModelUtils
    {
        private static readonly VILogging.ILogger _logger = VILogging.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This method aims to provide a generic way to look up a LookupEntity,
        /// and by injecting the UIContext from the current UIObject into the LookupUIObject
        /// so that the LookupUIObject could be modified within the context.
        /// </summary>
        /// <typeparam name="T">Any descendant implementation of <see cref="IUIObject<Key>"/></typeparam>
        /// <typeparam name="Key">Any descendant implementation of <see cref="ILookupEntity"/></typeparam>
        /// <param name="model">This UIObject</param>
        /// <param name="id">Id of the lookup for instance could be retrieved from any business object</param>
        /// <param name="otherIds">This feature is not implemented yet</param>
        /// <returns>Return the <see cref="IUIObject<Key>"/> for the <see cref="ILookupEntity"/></returns>
        public static T BuildLookup<T, Key>(this UIObject model, int? id,
            params object[] otherIds) where T : class, IUIObject<Key>
            where Key : class, ILookupKey
        {
            // A null id gives null without contacting the lookup service.
            if (id.HasValue)
            {
                var _iPresentationLookupService = model.LookupService();
                if (_iPresentationLookupService == null)
                {
                    return null;
                }

                Key lookupEntity = null;
                var isSupported = false;

                // Each supported key type maps to its own service call; any type not listed here
                // throws NotSupportedException below.
                if (typeof(Key) == typeof(IAccountLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetAccountLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(ICardLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetCardLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(ICommentLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetCommentLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(ILocationLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetLocationLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(IShippingMethodLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetShippingMethodLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(IPayrollCategoriesLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetPayrollCategoryLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(IReferralSourceLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetReferralSourceLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(IPaymentMethodLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetPaymentMethodLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(ITaxTableLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetTaxTableLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(ISuperannuationFundLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetSuperannuationFundLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(IItemLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetItemLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(ICategoryLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetCategoryLookupById(id.Value) as Key;
                    isSupported = true;
                }
                if (typeof(Key) == typeof(ICurrencyLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetCurrencyLookupById(id.Value) as Key;
                    isSupported = true;
                }
                
                if (typeof(Key) == typeof(ICustomListValueLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetCustomListValueLookupById(id.Value) as Key;
                    isSupported = true;
                }

                if (typeof(Key) == typeof(IEmploymentClassificationLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetEmploymentClassificationLookupById(id.Value) as Key;
                    isSupported = true;
                }

                if (typeof(Key) == typeof(IJobLookup))
                {
                    lookupEntity = _iPresentationLookupService.GetJobLookupById(id.Value) as Key;
                    isSupported = true;
                }

                // A supported type whose id is not found returns null rather than throwing.
                if (lookupEntity != null)
                {
                    return model.BuildUIObject<Key, T>(lookupEntity);
                }
                else if (isSupported == false)
                {
                    throw new NotSupportedException(string.Format("Generic Type [{0}] is not supported.", typeof(Key).Name));
                }
               
            }

            return null;
        }

        public static ICurrencyLookup GetCurrencyLookupByCode(this IUIContext context, string code)
        {
            IEnumerable<ICurrencyLookup> lookups;
            // Returns null when the context has no currency lookup data.
            if (!context.TryGetLookupData(out lookups))
                return null;

            var localCurr = context.CompanySettings.LocalCurrencyFormat.CurrencyCode;
            // The local currency may also appear under other ids, so for the local code only the
            // entry with Id 0 is taken.
            return !string.Equals(code, localCurr)
                ? lookups.FirstOrDefault(l => l.Code == code)
                : lookups.FirstOrDefault(l => l.Code == code && l.Id == 0);
        }

        //Work around using a constrainted generic type instead of a shared inteface
        //to avoid accidental unnecessary complexity like this in the future. If this
        //method is accessed to have the UIObjectList type, there is something wrong and 
        //also demonstrates poor unexperience of the developer to choose the correct method
        //withoin IEnumerable<UIObj>. With this method being an extension method, the IEnumerable<UIObj>
        //method, the IEnumerable<UIObj>(what are those that are check) will only be able to view getCheckedState and setCheckedState
        //to select the only correct method to use and shield away from other unnecessary options as they don't really matter. 
        public static IEnumerable<int> GetCheckedState<UIObj>(this IEnumerable<UIObj> uiObjects)
            where UIObj : class, IUICheckable, IUIIdentifiable
        {
             // ToArray takes a snapshot, so later changes to Checked do not alter the returned
             // ids.
             return uiObjects.Where(uio => uio.Checked).Select(uio => uio.Id).ToArray();
        }

        /// <summary>
        /// Set checked state of the all UIObjects generaterized, this only used for UIObject that support check concept
        /// i.e. PayrollEntitlementUIObject, PayrollSuperclassUIObject, PayrollDeductionCategoryInfo PayrollDeductionCategoryUIObject
        /// </summary>
        /// <typeparam name="UIObj">UIObj type</typeparam>
        /// <param name="checkedIds">List of Id those you want them abled to check</param>
        public static void SetCheckedState<UIObj>(this IEnumerable<UIObj> uiObjects, IEnumerable<int> checkedIds)
            where UIObj : class, IUICheckable, IUIIdentifiable
        {
             // Every object is written: those not in checkedIds are unchecked, not left as they
             // were. checkedIds is enumerated once per object.
             foreach (var uio in uiObjects)
                uio.Checked = checkedIds.Contains(uio.Id);   
        }

        public static IEnumerable<IUIValidationResult> ConvertIResultToUIResult(IEnumerable<IValidationResult> allResults, IUIContext context, out bool conversionIssue)
        {
            IList<IUIValidationResult> outUIResults = new List<IUIValidationResult>();

            conversionIssue = false;
            // Results are grouped by property name and business object so each pair looks up its
            // UI type once. Distinct on the anonymous type compares the object with Equals.
            var propertyBusinessObjectPair = allResults.Select(x => new { PropertyName = x.PropertyName, BusinessObject = x.BusinessObject }).Distinct();

            foreach (var uniquePropertyBusinessObj in propertyBusinessObjectPair)
            {
                // Results without a business object are dropped silently and do not set
                // conversionIssue.
                if (uniquePropertyBusinessObj.BusinessObject == null)
                    continue;

                var uniquePropertyBusinessObjectType = uniquePropertyBusinessObj.BusinessObject.GetType();
                var uniquePropertyPropertyName = uniquePropertyBusinessObj.PropertyName;
                // Matched by business object type, not instance, so results from other objects of
                // the same type and property are included for every pair; converting two such
                // objects yields duplicates.
                var matchedResults =
                    allResults.Where(
                        x =>
                        x.PropertyName == uniquePropertyPropertyName &&
                        x.BusinessObject != null &&
                        x.BusinessObject.GetType() == uniquePropertyBusinessObjectType);

                var uiModelTypes = UIModel.GetUIModelTypeForBusinessObjectType(uniquePropertyBusinessObj.BusinessObject);
                Type uiModelType = null;
                if (uniquePropertyBusinessObj.BusinessObject != null)
                {
                    if (uiModelTypes == null)
                    {
                        throw new HuxleyApplicationException(ExceptionCodes.UISomeError,
                                                            string.Format("Cannot find mapping for {0}.",
                                                                          uniquePropertyBusinessObj.BusinessObject.
                                                                              GetType()), uniquePropertyBusinessObj.BusinessObject.GetType().ToString(), uniquePropertyBusinessObj.PropertyName);
                    }
                    uiModelType = UIModel.GetSingleUIModelType(uiModelTypes, uniquePropertyBusinessObjectType, uniquePropertyPropertyName);
                }

                if (uiModelType != null)
                {
                    string[] uiModelPropertyNames;

                    // An empty property name stands for an object-level result and is mapped to an
                    // empty UI property name.
                    if (string.IsNullOrEmpty(Convert.ToString(uniquePropertyBusinessObj.PropertyName)))
                        uiModelPropertyNames = new string[] { string.Empty }; 
                    else 
                        uiModelPropertyNames = UIModelProperty.GetUIModelPropertyNames(uiModelType, uniquePropertyBusinessObj.BusinessObject.GetType(), uniquePropertyBusinessObj.PropertyName);

                    if (uiModelPropertyNames.Count() > 0)
                    {
                        foreach (var uiModelPropertyName in uiModelPropertyNames)
                        {
                            foreach (var matchedResult in matchedResults)
                            {
                                // A fresh UI wrapper is built for each result and given the
                                // context, so results do not point at wrappers the UI already
                                // holds.
                                IUIObject uiObject = (IUIObject)Activator.CreateInstance(uiModelType, matchedResult.BusinessObject);
                                ((IUIContextInjector)uiObject).SetContext(context);
                                outUIResults.Add(new UIValidationResult((IUIValidatable)uiObject, uiModelPropertyName, matchedResult));
                            }
                        }
                    }
                    else
                    {
                        //No one in UI in using this.  Not gonne throw exception for this.
                        //0 - NO UIModelProperty found which does not seems to be correct. However, at the time of writing this method.
                        //    this.mappingProperties in UIModel are empty.  This is because of we don't really use any UIModelProperty, so according
                        //    to "UIModel.GetResultUIModelPropertyName" is seem to not returning anything... but we know what they really wants.
                        //    That is, PropertyName == Exception Property or UIModel Property or whatever.
                        conversionIssue = true;
                    }
                }// Empty back to UI if cannot find respective UIModel
                else
                {
                    conversionIssue = true;
                }
            }

            return outUIResults;
        }//End ConvertIResultToUIResult

        /// <summary>
        /// Assumes that type TIObjType's interface contains Clone method-> i.e ICloneable of the obj type
        /// and uses that method to return it clone of type TIObjType
        /// </summary>
        /// <typeparam name="TIObjType"></typeparam>
        /// <param name="obj"></param>
        /// <param name="objClone"></param>
        /// <returns></returns>
        public static bool TryToClone<TIObjType>(this TIObjType obj, out TIObjType objClone)
        {
            objClone = default(TIObjType);
            try
            {
                // Looks for the generic interface by name, so any interface named ICloneable`1
                // with a parameterless Clone qualifies.
                var iCloneableType = obj.GetType().GetInterface("ICloneable`1");
                if (iCloneableType != null)
                {
                    var cloneMethod = iCloneableType.GetMethod("Clone");
                    if (cloneMethod != null)
                    {
                        objClone = (TIObjType)cloneMethod.Invoke(obj, null);
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Reflection and cast failures, including a Clone result not of TIObjType, are
                // logged and turned into false instead of thrown.
                _logger.ErrorException(string.Format("Failed to clone object {0}", obj.GetType()), ex);
                return false;
            }
        }

        /// <summary>
        /// This extension method will handle both parse and format for the convert event handler.
        /// Instead of using like 
        /// <code>
        /// cbSendEmailToCustomer.DataBindings.Add("Checked", _context.ConnectionSettings, "IsRecurringTransactionEnabled");
        /// var availabilityBinding = new Binding("CheckState", _context.ConnectionSettings, "IsRecurringTransactionEnabled");
        /// cbSendEmailToCustomer.DataBindings.Add(availabilityBinding);
        /// this.SetCustomDisabledFormattingForBinding(availabilityBinding);
        /// </code>
        /// It can be written as follow instead:
        /// <code>
        /// cbSendEmailToCustomer.DataBindings.Add("Checked", _context.ConnectionSettings, "IsRecurringTransactionEnabled", SendEmailToCustomerFormatting);
        /// </code>
        /// </summary>
        /// <param name="collection">The control binding collection</param>
        /// <param name="propertyName">Property navigation</param>
        /// <param name="dataSource">Target object</param>
        /// <param name="dataMember">Source value</param>
        /// <param name="convertEventHandler">The event handler that will handle the parse and format event</param>
        public static void Add(this ControlBindingsCollection collection, string propertyName, object dataSource, string dataMember, ConvertEventHandler convertEventHandler)
        {
            var binding = new Binding(propertyName, dataSource, dataMember);
            // One handler serves both directions; it must read the event's desired type to tell
            // Parse from Format.
            binding.Parse += convertEventHandler;
            binding.Format += convertEventHandler;
            collection.Add(binding);
        }

        /// <summary>
        /// Takes an IEntity's Currency info, either for a LookupEntity Currency Id or Id and CurrencyExchangeRate for a
        /// BookEntity and sets the IUIForeignCurrencyTransaction accordingly.
        /// </summary>
        /// <param name="foreignCurrencyTransaction"></param>
        /// <param name="currencyId"></param>
        /// <param name="currencyCode"></param>
        /// <param name="exchangeRate"></param>
        public static void SetCurrency(this IUIForeignCurrencyTransaction foreignCurrencyTransaction, int? currencyId, string currencyCode, decimal? exchangeRate)
        {
            // Id and code must be set together: an id with no code, or a code with no id, throws.
            if (currencyId.HasValue == string.IsNullOrWhiteSpace(currencyCode))
            {
                throw new InvalidOperationException("currencyId and currencyCode must be both local (null) or foreign currency");
            }

            foreignCurrencyTransaction.ForeignCurrencyId = currencyId;
            foreignCurrencyTransaction.ForeignCurrencyCode = currencyCode;
            foreignCurrencyTransaction.CurrencyExchangeRate = exchangeRate;
        }

        /// <summary>
        /// Returns a display string in the format "(#) [LocalCcyCode] = [ExRate] [FCcyCode]" using the upper 
        /// and lower limits to decide how to strip the decimal point from the exchange rate
        /// </summary>
        public static string GetFormatedDisplayRate(this IUIForeignCurrencyTransaction foreignCurrencyTransaction, string localCurrencyCode)
        {
            // A null or zero id counts as local currency and shows no rate.
            if (!foreignCurrencyTransaction.ForeignCurrencyId.HasValue ||
                foreignCurrencyTransaction.ForeignCurrencyId.Value == 0)
            {
                return "";
            }
            var currencyExchangeRateString =
                foreignCurrencyTransaction.CurrencyExchangeRate.GetValueOrDefault(Decimal.One).
                    ToFormatedCurrencyExchangeRateString();
            var formatedDisplayString = String.Format(@"1 {0} = {1} {2}", localCurrencyCode, currencyExchangeRateString,
                                                      foreignCurrencyTransaction.ForeignCurrencyCode);
            return formatedDisplayString;
        }

        public static string ToFormatedCurrencyExchangeRateString(this decimal currencyExchangeRate)
        {
            string formattedString;

            // In range the rate has 7 significant digits: for 1234.5, Log10 gives 3, so 4 integer
            // digits and format "0.000" shows 1234.500; for 0.5 it is "0.000000" giving 0.500000.
            if (currencyExchangeRate >= 0.00001M && currencyExchangeRate <= 999999.99M)
            {
                var exrStringSigFigs = currencyExchangeRate <= 1
                                           ? 1
                                           : (int)Math.Floor(Math.Log10((double)currencyExchangeRate)) + 1;
                var formatString = "0.".PadRight(8 - exrStringSigFigs, '0');
                formattedString = currencyExchangeRate.ToString(formatString);
            }
            else
            {
                // Outside the range scientific notation is used with leading exponent zeros
                // stripped: 0.000001 gives "1.00E-6", and 1000000 gives "1.000E6".
                int bigSigFigsRange = (Math.Floor(currencyExchangeRate) > 999999999m) ? 2 : 1;
                int smallSigFigsRange = currencyExchangeRate < 0.00001m ? 3 : 4;
                formattedString = Regex.Replace(currencyExchangeRate.ToString(
                        String.Format("E{0}", smallSigFigsRange - bigSigFigsRange)), "E(?<SIG>[-|+])(0)+",
                    m => m.Groups["SIG"].Value == "+" ? "E" : "E-");
            }
            return formattedString;
        }

        /// <summary>
        /// Format a label with an optional currency code
        /// </summary>
        /// <param name="baseLabel">Label to append value to</param>
        /// <param name="currencyCode">Optional currency code</param>
        /// <param name="separator">Separator between base label and value. (default value is ":")</param>
        /// <returns>"[baseLabel] ([currencyCode])[separator]" if currencyCode is not null</returns>
        public static string GetForeignizedLabel(string baseLabel, string currencyCode, string separator = ":")
        {
            // Only null leaves out the brackets; an empty code still gives "Label ():".
            return currencyCode == null
                ? String.Format("{0}{1}", baseLabel, separator)
                : String.Format("{0} ({1}){2}", baseLabel, currencyCode, separator);
        }

        public static string LastUpdatedDisplayString(DateTime utcDateTime)
        {
            // The input must be UTC; a Local kind value is not converted, and Unspecified is
            // treated as UTC.
            DateTime localDateTime = utcDateTime.ToLocalTime();
            // The format is fixed day, month, year and 12-hour time, whatever the user's culture,
            // so 14:05 is shown as "2:05 PM".
            string updatedDate = localDateTime.ToString("dd/MM/yyyy");
            string updatedTime = localDateTime.ToString("h:mm tt");
            string timeZoneCode = DateUtility.GetTimeZoneCode(TimeZoneInfo.Local);
            return "Updated on " + updatedDate + " at " + updatedTime + " " + timeZoneCode;
        }
    }
}
