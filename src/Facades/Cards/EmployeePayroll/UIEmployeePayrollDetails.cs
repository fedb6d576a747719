/*
 * Wraps an employee's payroll details business object for the UI. Each property reads from
 * BusinessObject, and when a setter changes a value it writes the value through and sets IsDirty,
 * which CanPerformSave requires. Annual salary, hourly rate, hours per pay and pay frequency are
 * linked: a change to one recomputes the others and the standard pay line amounts, and the _alter
 * flag stops those setters from triggering each other in a loop. The standard pay lines and the
 * pay history category registers are built lazily from the business object and from services.
 * Adding or removing a standard pay line keeps both line lists and the registers in step, and
 * ResetRegistersAndStandardPayList drops the UI caches so the next read rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetails : UIEntity<IEmployeePayrollDetails>
    {
        /// <summary>
        /// Guards the salary and rate cascade. AlterHourlyRate and AlterAnnualSalary set it false
        /// while they write the derived value, so the HourlyRate or AnnSalary setter they call only
        /// stores the number and does not recompute the other figure and call back again. It must
        /// be true outside those two methods, or user edits stop cascading.
        /// </summary>
        private bool _alter = true;
        private UIEmployee _employee;
        private UIEmploymentClassification _classification;
        private IWagesPayrollCategory _baseHourly;
        private IWagesPayrollCategory _baseSalary;
        /// <summary>
        /// Public flags set true by the HourlyRate setter (only for a change made while _alter is
        /// true) and by the PayFrequency setter. Nothing in this class sets them back to false.
        /// </summary>
        public bool IsHourlyRateDirty;
        public bool IsPayFrequencyDirty;
        private UIAccount _wagesExpenseAccount;
        private UISuperannuationFund _superannuationFund;
        private UIEmployeePayrollDetailsLineBaseList _standardPayList;
        /// <summary>
        /// Set by ResetRegistersAndStandardPayList so that the next rebuild of StandardPayList
        /// recalculates the hourly line amounts once. The StandardPayList getter clears it after
        /// doing so.
        /// </summary>
        private bool _recalculate;
        private UITaxTable _taxTable;
        private UICategoryLookup _category;
        private PayrollReportPeriod _payHistoryPeriod;
        /// <summary>
        /// Holds settings supplied through InjectPayrollSettings or fetched on first need. Their
        /// CurrentYear chooses which year's pay history registers are loaded and which year new
        /// registers are keyed on.
        /// </summary>
        private IPayrollSettings _payrollSettings;
        /// <summary>
        /// Business registers and their UI wrappers. The UI list is built from the business list,
        /// and the add and remove paths change both, so they must gain and lose the same registers.
        /// </summary>
        private IList<IEmployeePayrollCategoryRegisters> _employeePayrollCategoryRegistersBLList;
        private List<UIEmployeePayrollCategoryRegisters> _employeePayrollCategoryRegistersUIList;

        public UIEmployeePayrollDetails(IEmployeePayrollDetails employeePayrollDetails) : base(employeePayrollDetails)
        {
        }

        /// <summary>
        /// Saving needs an unsaved change on this object as well as whatever the base class
        /// requires.
        /// </summary>
        public override bool CanPerformSave
        {
            get { return IsDirty && base.CanPerformSave; }
        }

        /// <summary>
        /// Setting the id directly leaves any cached Employee object in place, while the Employee
        /// setter updates both the cache and the id.
        /// </summary>
        public int EmployeeId
        {
            get { return BusinessObject.EmployeeId; }
            set
            {
                if (BusinessObject.EmployeeId != value)
                {
                    IsDirty = true;
                    BusinessObject.EmployeeId = value;
                }
            }
        }

        public string Memo
        {
            get { return BusinessObject.Memo; }
            set
            {
                if (BusinessObject.Memo != value)
                {
                    IsDirty = true;
                    BusinessObject.Memo = value;
                }
            }
        }

        public IncomeStreamOptions? IncomeStream
        {
            get { return BusinessObject.IncomeStream; }
            set
            {
                if (BusinessObject.IncomeStream != value)
                {
                    IsDirty = true;
                    BusinessObject.IncomeStream = value;
                }
            }
        }

        public string OriginCountry
        {
            get { return BusinessObject.OriginCountry; }
            set
            {
                if (BusinessObject.OriginCountry != value)
                {
                    IsDirty = true;
                    BusinessObject.OriginCountry = value;
                }
            }
        }

        /// <summary>
        /// Built from EmployeeId on first read and then cached. Setting null clears the cache but
        /// leaves EmployeeId and IsDirty as they were, so the next read rebuilds the same employee
        /// from the id.
        /// </summary>
        [BusinessEntityPropertyMapping("EmployeeId")]
        public UIEmployee Employee
        {
            get
            {
                if (_employee == null)
                {
                    _employee =
                        BuildUIObject<IIntCardService, ICard, UIEmployee>(BusinessObject.EmployeeId);
                }

                return _employee;
            }
            set
            {
                _employee = value;
                if (value != null)
                {
                    IsDirty = true;
                    BusinessObject.EmployeeId = value.Id;
                }
            }
        }

        public StpEmploymentBasis StpEmploymentBasis
        {
            get { return BusinessObject.StpEmploymentBasis; }
            set
            {
                if (BusinessObject.StpEmploymentBasis != value)
                {
                    IsDirty = true;
                    BusinessObject.StpEmploymentBasis = value;
                }
            }
        }

        public DateTime? DateOfBirth
        {
            get { return BusinessObject.DateOfBirth; }
            set
            {
                if (BusinessObject.DateOfBirth != value)
                {
                    IsDirty = true;
                    BusinessObject.DateOfBirth = value;
                }
            }
        }

        /// <summary>
        /// Counts whole years since DateOfBirth, using the client's current date. The year
        /// difference drops by one when this year's birthday month and day have not been reached
        /// yet. For a birth on month 6 day 15, read on month 6 day 14 twenty-four years later, 24
        /// becomes 23. No date of birth, or an age of 0 or below, gives an empty string; such an
        /// age means under one year old or a birth date in the future.
        /// </summary>
        public string CalculatedAge
        {
            get
            {
                var now = DateUtility.NowForClient();

                if (DateOfBirth == null)
                    return string.Empty;

                int age = now.Year - DateOfBirth.Value.Year;
                if (now.Month < DateOfBirth.Value.Month || now.Month == DateOfBirth.Value.Month && now.Day < DateOfBirth.Value.Day)
                    age--;

                if (age <= 0)
                    return string.Empty;
                return age.ToString();
            }
        }

        [BusinessEntityPropertyMapping("EmployeeGender")]
        public Gender Gender
        {
            get { return BusinessObject.EmployeeGender; }
            set
            {
                if (BusinessObject.EmployeeGender != value)
                {
                    IsDirty = true;
                    BusinessObject.EmployeeGender = value;
                }
            }
        }

        [SecondaryValidationPropertyMapping("TerminationDate")]
        [BusinessEntityPropertyMapping("StartDate")]
        public DateTime? StartDate
        {
            get { return BusinessObject.StartDate; }
            set
            {
                if (BusinessObject.StartDate != value)
                {
                    IsDirty = true;
                    BusinessObject.StartDate = value;
                }
            }
        }

        [BusinessEntityPropertyMapping("TerminationDate")]
        public DateTime? TerminationDate
        {
            get { return BusinessObject.TerminationDate; }
            set
            {
                if (BusinessObject.TerminationDate != value)
                {
                    IsDirty = true;
                    BusinessObject.TerminationDate = value;
                }
            }
        }

        /// <summary>
        /// Nothing is cached: each read builds a new UI object from
        /// BusinessObject.TerminationDetails. The setter copies the given object's data into those
        /// details with TransferData and marks the object dirty even when nothing differs. The
        /// value must not be null.
        /// </summary>
        [BusinessEntityPropertyMapping("TerminationDate")]
        public UITerminationDetails UITerminationDetails
        {
            get { return BuildUIObject<IEmployeeTerminationDetails, UITerminationDetails>(BusinessObject.TerminationDetails); }
            set
            {
                IsDirty = true;
                value.TransferData(BusinessObject.TerminationDetails);
            }
        }

        public EmploymentType EmploymentBasis
        {
            get { return BusinessObject.EmploymentBasis; }
            set
            {
                if (BusinessObject.EmploymentBasis != value)
                {
                    IsDirty = true;
                    BusinessObject.EmploymentBasis = value;
                }
            }
        }

        public EmploymentCategory EmploymentCategory
        {
            get { return BusinessObject.EmploymentCategory; }
            set
            {
                if (BusinessObject.EmploymentCategory != value)
                {
                    IsDirty = true;
                    BusinessObject.EmploymentCategory = value;
                }
            }
        }

        [BusinessEntityPropertyMapping("Status")]
        public EmploymentStatus EmploymentStatus
        {
            get { return BusinessObject.Status; }
            set
            {
                if (BusinessObject.Status != value)
                {
                    IsDirty = true;
                    BusinessObject.Status = value;
                }
            }
        }

        /// <summary>
        /// Cached like Employee. The setter always marks the object dirty, and for null it also
        /// clears EmploymentClassificationId.
        /// </summary>
        [BusinessEntityPropertyMapping("EmploymentClassificationId")]
        public UIEmploymentClassification EmploymentClassification
        {
            get
            {
                if (_classification == null)
                {
                    _classification =
                        BuildUIObject<IIntEmploymentClassificationService, IEmploymentClassification, UIEmploymentClassification>(
                          BusinessObject.EmploymentClassificationId);
                }

                return _classification;
            }
            set
            {
                _classification = value;
                IsDirty = true;
                if (value != null)
                {
                    BusinessObject.EmploymentClassificationId = value.Id;
                }
                else
                {
                    BusinessObject.EmploymentClassificationId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("PaySlipDelivery")]
        public PaySlipDeliveryOptions PaySlipDelivery
        {
            get { return BusinessObject.PaySlipDelivery; }
            set
            {
                if (BusinessObject.PaySlipDelivery != value)
                {
                    IsDirty = true;
                    BusinessObject.PaySlipDelivery = value;
                    // Only the two email delivery options prefill an address, and only when
                    // PaySlipEmail is null or empty, so an address already entered is kept.
                    bool isEmailOptionSet = value == PaySlipDeliveryOptions.EmailBankNoPdf || value == PaySlipDeliveryOptions.Email;
                    if (Employee != null && isEmailOptionSet && string.IsNullOrEmpty(PaySlipEmail))
                    {
                        // The employee's email is read from address index 0. The current index is
                        // saved and restored so the card's selected address stays as it was.
                        // PaySlipEmail is set through its property, so it is marked dirty like any
                        // other edit.
                        int prvIndex = Employee.AddressIndex;
                        Employee.AddressIndex = 0;
                        string primeryEmailOfCard = Employee.Address.Email;
                        PaySlipEmail = primeryEmailOfCard;
                        Employee.AddressIndex = prvIndex;
                    }
                }
            }
        }

        [BusinessEntityPropertyMapping("PaySlipEmail")]
        public string PaySlipEmail
        {
            get { return BusinessObject.PaySlipEmail; }
            set
            {
                if (BusinessObject.PaySlipEmail != value)
                {
                    IsDirty = true;
                    BusinessObject.PaySlipEmail = value;
                }
            }
        }

        /// <summary>
        /// Raises a property change for PaySlipEmail without changing its value, so that bindings
        /// and validation tied to that property run again.
        /// </summary>
        public void RevalidatePaySlipEmail()
        {
            InvokeUIPropertyChanged("PaySlipEmail");
        }

        /// <summary>
        /// Asked for from Context on each read and not cached here. EmployeePayrollDetailsService
        /// below works the same way.
        /// </summary>
        private IWagesPayrollCategoryService HourlyWagesService
        {
            get
            {
                return Context.CreateService<IWagesPayrollCategoryService>(false);
            }
        }

        private IEmployeePayrollDetailsService EmployeePayrollDetailsService
        {
            get
            {
                return Context.CreateService<IEmployeePayrollDetailsService>(false);
            }
        }

        /// <summary>
        /// The system hourly wages category, fetched once and then cached; a null result is fetched
        /// again on the next read. Its Id identifies the base hourly line in standard pay.
        /// </summary>
        public IWagesPayrollCategory BaseHourlyWages
        {
            get
            {
                if (_baseHourly == null)
                {
                    _baseHourly = HourlyWagesService.GetSystemHourlyWages();
                }

                return _baseHourly;
            }
        }

        /// <summary>
        /// The system salary wages category, cached the same way. Its Id picks the line that
        /// RecalculateSalaryWagesAmount and AddToStandardPayList size from hours and rate.
        /// </summary>
        public IWagesPayrollCategory BaseSalaryWages
        {
            get
            {
                if (_baseSalary == null)
                {
                    _baseSalary = HourlyWagesService.GetSystemSalaryWages();
                }

                return _baseSalary;
            }
        }

        public EmployeePayBasis PayBasis
        {
            get { return BusinessObject.PayBasis; }
            set
            {
                if (BusinessObject.PayBasis != value)
                {
                    IsDirty = true;
                    BusinessObject.PayBasis = value;
                }
            }
        }

        /// <summary>
        /// Derives the hourly rate from the annual salary: salary divided by pays per year, then by
        /// hours per pay, kept to 4 places with midpoints rounded away from zero. If
        /// NumberOfPaysPerYear returned 52 and hours were 38, a salary of 52000 gives 52000 / 52 /
        /// 38 = 26.315789..., stored as 26.3158. Hours per pay must be above zero, since decimal
        /// division by zero throws.
        /// </summary>
        private void AlterHourlyRate()
        {
            _alter = false;
            HourlyRate = Math.Round(AnnSalary / PayrollUtility.NumberOfPaysPerYear((int)PayFrequency) / HoursInWeeklyPayPeriod, 4, MidpointRounding.AwayFromZero);
            _alter = true;
        }

        /// <summary>
        /// Inverse of AlterHourlyRate, kept to 2 places. With the same 52 pays and 38 hours,
        /// 26.3158 gives 26.3158 × 52 × 38 = 52000.0208, stored as 52000.02. A round trip through
        /// both methods can therefore move the salary by a few cents.
        /// </summary>
        private void AlterAnnualSalary()
        {
            _alter = false;
            AnnSalary = Math.Round(HourlyRate * PayrollUtility.NumberOfPaysPerYear((int)PayFrequency) * HoursInWeeklyPayPeriod, 2, MidpointRounding.AwayFromZero);
            _alter = true;
        }

        [BusinessEntityPropertyMapping("AnnualSalary")]
        public decimal AnnSalary
        {
            get { return BusinessObject.AnnualSalary; }
            set
            {
                // There is no equality check, so the value is always stored. For a change made
                // while _alter is true, the hourly rate is derived again, but only when hours per
                // pay is positive, to avoid dividing by zero. After that the base salary line is
                // resized and the hourly lines are recalculated without resetting the base hourly
                // hours.
                BusinessObject.AnnualSalary = value;
                if (_alter)
                {   
                    IsDirty = true;
                    if (HoursInWeeklyPayPeriod > 0)
                    {
                        AlterHourlyRate();
                    }
                    RecalculateSalaryWagesAmount();
                    RecalculateHourlyWagesAmount(false);
                }
            }
        }

        public decimal HourlyRate
        {
            get { return BusinessObject.HourlyRate; }
            set
            {
                // Always stored. A change made while _alter is true flags IsHourlyRateDirty and
                // derives the annual salary from the new rate. It then recalculates the hourly
                // lines with the base hourly line's hours reset to hours per pay. Salary line
                // amounts are not recomputed on this path.
                BusinessObject.HourlyRate = value;
                if (_alter)
                {
                    IsHourlyRateDirty = true;
                    IsDirty = true;
                    AlterAnnualSalary();
                    RecalculateHourlyWagesAmount(true);
                }
            }
        }

        /// <summary>
        /// Restores standard pay amounts for the current pay basis. For Salary, the system salary
        /// line gets hours × rate (38 × 26.3158 = 1000.0004, stored as 1000.00), other salary lines
        /// drop to 0, and hourly lines are recalculated from their own hours. Otherwise the system
        /// hourly line's hours reset to hours per pay before it is recalculated, and every salary
        /// line drops to 0. First throws if the list holds no system line of the needed kind. One
        /// list change notice is raised at the end.
        /// </summary>
        public void ResetStandardPayToOriginalAmount()
        {
            IsDirty = true;
            if (PayBasis == EmployeePayBasis.Salary)
            {
                UIEmployeePayrollDetailsSalaryLine baseWagesLine = StandardPayList.OfType<UIEmployeePayrollDetailsSalaryLine>().Where(c => c.PayrollCategory.IsSystem).First();
                CalculateSalaryLineAmount(baseWagesLine);
                foreach (UIEmployeePayrollDetailsSalaryLine line in StandardPayList.OfType<UIEmployeePayrollDetailsSalaryLine>().Where(c => !c.PayrollCategory.IsSystem))
                {
                    line.Amount = 0;
                }
                foreach (UIEmployeePayrollDetailsHourlyLine line in StandardPayList.OfType<UIEmployeePayrollDetailsHourlyLine>())
                {
                    line.RecalculateAmount();
                }
            }
            else
            {
                UIEmployeePayrollDetailsHourlyLine baseWagesLine = StandardPayList.OfType<UIEmployeePayrollDetailsHourlyLine>().Where(c => c.PayrollCategory.IsSystem).First();
                baseWagesLine.Hours = HoursInWeeklyPayPeriod;
                baseWagesLine.RecalculateAmount();
                foreach (UIEmployeePayrollDetailsSalaryLine line in StandardPayList.OfType<UIEmployeePayrollDetailsSalaryLine>())
                {
                    line.Amount = 0;
                }
            }
            StandardPayList.InvokeListChanged();
        }

        /// <summary>
        /// Recalculates every hourly line. With adjustBaseHourlyHours set, the line whose category
        /// is the system hourly wages category first has its hours set to hours per pay; other
        /// hourly lines keep their own hours. One list change notice is raised after the loop.
        /// </summary>
        private void RecalculateHourlyWagesAmount(bool adjustBaseHourlyHours)
        {
            IsDirty = true;
            foreach (UIEmployeePayrollDetailsHourlyLine line in StandardPayList.OfType<UIEmployeePayrollDetailsHourlyLine>())
            {
                if (adjustBaseHourlyHours && line.PayrollCategoryId == BaseHourlyWages.Id)
                {
                    line.Hours = HoursInWeeklyPayPeriod;
                }
                line.RecalculateAmount();
            }
            StandardPayList.InvokeListChanged();
        }

        /// <summary>
        /// Only the line for the system salary wages category is resized, and other salary lines
        /// keep their amounts. This runs whatever the pay basis is.
        /// </summary>
        private void RecalculateSalaryWagesAmount()
        {
            IsDirty = true;
            foreach (UIEmployeePayrollDetailsSalaryLine line in StandardPayList.OfType<UIEmployeePayrollDetailsSalaryLine>())
            {
                if (line.PayrollCategoryId == BaseSalaryWages.Id)
                {
                    CalculateSalaryLineAmount(line);
                }
            }
            StandardPayList.InvokeListChanged();
        }

        /// <summary>
        /// The amount per pay is hours per pay times hourly rate, kept to 2 places with midpoints
        /// rounded away from zero.
        /// </summary>
        private void CalculateSalaryLineAmount(UIEmployeePayrollDetailsSalaryLine salaryLine)
        {
            IsDirty = true;
            salaryLine.Amount = Math.Round(HoursInWeeklyPayPeriod * HourlyRate, 2, MidpointRounding.AwayFromZero);
        }

        public FrequencyOfPay PayFrequency
        {
            get { return BusinessObject.PayFrequency; }
            set
            {
                if (BusinessObject.PayFrequency != value)
                {
                    IsPayFrequencyDirty = true;
                    IsDirty = true;
                    // The new frequency is stored before the hours are scaled. The recalculation
                    // that the HoursInWeeklyPayPeriod setter then triggers therefore already uses
                    // the new number of pays per year.
                    FrequencyOfPay oldPayFrequency = BusinessObject.PayFrequency;
                    BusinessObject.PayFrequency = value;

                    AlterHoursInPayPeriod(oldPayFrequency, value);
                }
            }
        }

        /// <summary>
        /// Keeps yearly hours constant across a frequency change: hours × old pays per year ÷ new
        /// pays per year, kept to 3 places with Math.Round's default banker's rounding. If the
        /// utility returned 52 and 12, 38 hours become 38 × 52 / 12 = 164.666..., stored as
        /// 164.667. Because pays times hours barely changes, a salaried employee's derived hourly
        /// rate stays nearly the same.
        /// </summary>
        private void AlterHoursInPayPeriod(FrequencyOfPay oldValue, FrequencyOfPay newValue)
        {
            IsDirty = true;
            decimal oldPayRatio = PayrollUtility.NumberOfPaysPerYear((int)oldValue);
            decimal newPayRatio = PayrollUtility.NumberOfPaysPerYear((int)newValue);
            HoursInWeeklyPayPeriod = Math.Round(HoursInWeeklyPayPeriod * oldPayRatio / newPayRatio, 3);
        }

        /// <summary>
        /// Shows up to six decimals and drops trailing zeros, so 38.000 reads "38" and 164.667
        /// reads "164.667".
        /// </summary>
        public string HoursInWeeklyPayPeriodText
        {
            get
            {
                return HoursInWeeklyPayPeriod.ToString("0.######");
            }
        }

        [BusinessEntityPropertyMapping("WeeklyPayPeriodHours")]
        public decimal HoursInWeeklyPayPeriod
        {
            get { return BusinessObject.WeeklyPayPeriodHours; }
            set
            {
                IsDirty = true;
                BusinessObject.WeeklyPayPeriodHours = value;
                // The value has already been stored and marked dirty. The cascade runs only for
                // positive hours and outside an _alter pass. On the Salary basis the hourly rate
                // follows from the fixed annual salary; otherwise the annual salary follows from
                // the fixed hourly rate. Zero or negative hours are stored without any
                // recalculation.
                if (_alter && value > 0)
                {
                    if (PayBasis == EmployeePayBasis.Salary)
                    {
                        AlterHourlyRate();
                        RecalculateSalaryWagesAmount();
                    }
                    else
                    {
                        AlterAnnualSalary();
                        RecalculateHourlyWagesAmount(true);
                    }
                }
            }
        }

        /// <summary>
        /// Changing only the id here does not touch a WagesExpenseAccount object already cached in
        /// _wagesExpenseAccount.
        /// </summary>
        public int WagesExpenseAccountId
        {
            get { return BusinessObject.WagesExpenseAccountId; }
            set
            {
                if (BusinessObject.WagesExpenseAccountId != value)
                {
                    IsDirty = true;
                    BusinessObject.WagesExpenseAccountId = value;
                }
            }
        }

        /// <summary>
        /// Cached after the first build. The setter ignores null, so the account cannot be cleared
        /// through this property.
        /// </summary>
        [BusinessEntityPropertyMapping("WagesExpenseAccountId")]
        public UIAccount WagesExpenseAccount
        {
            get
            {
                if (_wagesExpenseAccount == null)
                {
                    _wagesExpenseAccount =
                        BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.WagesExpenseAccountId);
                }

                return _wagesExpenseAccount;
            }
            set
            {
                if (value != null)
                {
                    IsDirty = true;
                    BusinessObject.WagesExpenseAccountId = value.Id;
                    _wagesExpenseAccount = value;
                }
            }
        }

        public int? SuperannuationFundId
        {
            get { return BusinessObject.SuperannuationFundId; }
            set
            {
                if (BusinessObject.SuperannuationFundId != value)
                {
                    IsDirty = true;
                    BusinessObject.SuperannuationFundId = value;
                }
            }
        }

        /// <summary>
        /// Unlike WagesExpenseAccount, setting null here clears both the fund id and the cache, and
        /// marks the object dirty.
        /// </summary>
        [BusinessEntityPropertyMapping("SuperannuationFundId")]
        public UISuperannuationFund SuperannuationFund
        {
            get
            {
                if (_superannuationFund == null)
                {
                    _superannuationFund =
                        BuildUIObject<IIntSuperannuationFundService, ISuperannuationFund, UISuperannuationFund>(BusinessObject.SuperannuationFundId);
                }

                return _superannuationFund;
            }
            set
            {
                if (value != null)
                {
                    IsDirty = true;
                    BusinessObject.SuperannuationFundId = value.Id;
                    _superannuationFund = value;
                }
                else
                {
                    IsDirty = true;
                    BusinessObject.SuperannuationFundId = null;
                    _superannuationFund = null;
                }
            }
        }

        public string SuperannuationFundMembershipNumber
        {
            get { return BusinessObject.SuperannuationFundMembershipNumber; }
            set
            {
                if (BusinessObject.SuperannuationFundMembershipNumber != value)
                {
                    IsDirty = true;
                    BusinessObject.SuperannuationFundMembershipNumber = value;
                }
            }
        }

        [BusinessEntityPropertyMapping("StandardPay")]
        public UIEmployeePayrollDetailsLineBaseList StandardPayList
        {
            get
            {
                // Built once from the business StandardPay lines and reused until
                // ResetRegistersAndStandardPayList clears it.
                if (_standardPayList == null)
                {
                    var lines = new List<IEmployeePayrollDetailsLineBase>();
                    foreach (IEmployeePayrollDetailsLineBase line in StandardPay)
                    {
                        lines.Add(line);
                    }
                    _standardPayList = new UIEmployeePayrollDetailsLineBaseList();
                    foreach (IEmployeePayrollDetailsLineBase bizLine in lines)
                    {
                        // Each business line is matched by runtime type, in the order written, to
                        // the UI line class that wraps it. A line that matches none of the listed
                        // interfaces gets no UI line.
                        if (bizLine is IEmployeePayrollDetailsLine)
                            _standardPayList.Add(
                              BuildUIObject<IEmployeePayrollDetailsLine,
                                UIEmployeePayrollDetailsSalaryLine>(bizLine as IEmployeePayrollDetailsLine));
                        else if (bizLine is IEmployeePayrollDetailsHourlyWagesLine)
                            _standardPayList.Add(BuildUIObject<
                                IEmployeePayrollDetailsHourlyWagesLine, UIEmployeePayrollDetailsHourlyLine>(
                                bizLine as IEmployeePayrollDetailsHourlyWagesLine));
                        else if (bizLine is IEmployeePayrollDetailsTaxLine)
                            _standardPayList.Add(BuildUIObject<
                                IEmployeePayrollDetailsTaxLine, UIEmployeePayrollDetailsTaxLine>(
                                bizLine as IEmployeePayrollDetailsTaxLine));
                        else if (bizLine is IEmployeePayrollDetailsDeductionLine)
                            _standardPayList.Add(BuildUIObject<
                                IEmployeePayrollDetailsDeductionLine,
                                UIEmployeePayrollDetailsDeductionLine>(
                                bizLine as IEmployeePayrollDetailsDeductionLine));
                        else if (bizLine is IEmployeePayrollDetailsEntitlementLine)
                            _standardPayList.Add(BuildUIObject<
                                IEmployeePayrollDetailsEntitlementLine,
                                UIEmployeePayrollDetailsEntitlementLine>(
                                bizLine as IEmployeePayrollDetailsEntitlementLine));
                        else if (bizLine is IEmployeePayrollDetailsExpenseLine)
                            _standardPayList.Add(BuildUIObject<
                                IEmployeePayrollDetailsExpenseLine,
                                UIEmployeePayrollDetailsExpenseLine>(
                                bizLine as IEmployeePayrollDetailsExpenseLine));
                        //User defined types
                        else if (bizLine is IEmployeePayrollDetailsUserDefinedDeductionLine)
                            _standardPayList.Add(BuildUIObject<IEmployeePayrollDetailsUserDefinedDeductionLine, UIEmployeePayrollDetailsUserDefinedDeductionLine>(bizLine as IEmployeePayrollDetailsUserDefinedDeductionLine));
                        else if (bizLine is IEmployeePayrollDetailsUserDefinedEntitlementLine)
                            _standardPayList.Add(BuildUIObject<IEmployeePayrollDetailsUserDefinedEntitlementLine, UIEmployeePayrollDetailsUserDefinedEntitlementLine>(bizLine as IEmployeePayrollDetailsUserDefinedEntitlementLine));
                        else if (bizLine is IEmployeePayrollDetailsSuperannuationExpenseLine)
                            _standardPayList.Add(BuildUIObject<IEmployeePayrollDetailsSuperannuationExpenseLine, UIEmployeePayrollDetailsSuperannuationExpenseLine>(bizLine as IEmployeePayrollDetailsSuperannuationExpenseLine));
                        else if (bizLine is IEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine)
                            _standardPayList.Add(BuildUIObject<IEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine, UIEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine>(bizLine as IEmployeePayrollDetailsUserDefinedSuperannuationExpenseLine));
                        else if (bizLine is IEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine)
                            _standardPayList.Add(BuildUIObject<IEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine, UIEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine>(bizLine as IEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine));
                        else if (bizLine is IEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine)
                            _standardPayList.Add(BuildUIObject<IEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine, UIEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine>(bizLine as IEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine));
                        else if (bizLine is IEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine)
                            _standardPayList.Add(BuildUIObject<IEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine, UIEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine>(bizLine as IEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine));
                        else if (bizLine is IEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine)
                            _standardPayList.Add(BuildUIObject<IEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine, UIEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine>(bizLine as IEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine));
                    }
                    
                    // Parents are injected after the whole list exists and before any
                    // recalculation, so every line has its parent by the time
                    // RecalculateHourlyWagesAmount runs.
                    foreach (var line in _standardPayList)
                    {
                        line.InjectParentBusinessObject(this);
                    }

                    // _standardPayList is already assigned, so the StandardPayList reads inside
                    // RecalculateHourlyWagesAmount return this list rather than building another.
                    // The flag is cleared so later rebuilds do not recalculate again unless it is
                    // reset.
                    if (_recalculate)
                    {
                        RecalculateHourlyWagesAmount(true);
                        _recalculate = false;
                    }
                }
                return _standardPayList;
            }
        }

        /// <summary>
        /// Marks the object as changed without touching any value.
        /// </summary>
        public void MakeDirty()
        {
            IsDirty = true;
        }

        /// <summary>
        /// The business object's own line list. StandardPayList wraps these lines, and
        /// AddToStandardPayList and RemoveFromStandardPayList change both lists.
        /// </summary>
        public IList<IEmployeePayrollDetailsLineBase> StandardPay
        {
            get { return BusinessObject.StandardPay; }
        }

        public IList<IEmployeePayrollDetailsEntitlementAccrual> EntitlementAccruals
        {
            get { return BusinessObject.EntitlementAccruals; }
        }

        /// <summary>
        /// A line whose PayrollCategoryId is already present is ignored, so each category appears
        /// once. Otherwise the line is attached to this object, added to the UI list and, through
        /// its business object, to StandardPay, and a pay history register is ensured for its
        /// category. A base salary line added under the Salary basis gets hours × rate. A base
        /// hourly line added under the Hourly basis gets hours per pay and a recalculated amount.
        /// No list change notice is raised here.
        /// </summary>
        public void AddToStandardPayList(UIEmployeePayrollDetailsLineBase line)
        {
            if (StandardPayList.Count(x => x.PayrollCategoryId == line.PayrollCategoryId) == 0)
            {
                IsDirty = true;
                line.InjectParentBusinessObject(this);
                StandardPayList.Add(line);
                StandardPay.Add(line.BusinessObject);
                AddToPayrollHistoryRegister(line);
                if (line is UIEmployeePayrollDetailsSalaryLine)
                {
                    var salaryLine = line as UIEmployeePayrollDetailsSalaryLine;
                    if ((salaryLine).BusinessObject.SalaryWagesPayrollCategoryId == BaseSalaryWages.Id && PayBasis == EmployeePayBasis.Salary)
                    {
                        CalculateSalaryLineAmount(salaryLine);
                    }
                }
                else if (line is UIEmployeePayrollDetailsHourlyLine)
                {
                    var hourlyLine = line as UIEmployeePayrollDetailsHourlyLine;
                    if ((hourlyLine).BusinessObject.HourlyWagesPayrollCategoryId == BaseHourlyWages.Id && PayBasis == EmployeePayBasis.Hourly)
                    {
                        hourlyLine.Hours = HoursInWeeklyPayPeriod;
                        hourlyLine.RecalculateAmount();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first line with the same PayrollCategoryId. The same index is removed from
        /// StandardPay, so this relies on both lists holding matching lines in the same order. The
        /// passed line then has its amount set to 0, and its hours too when it has any. When no
        /// line matches, only IsDirty changes.
        /// </summary>
        public void RemoveFromStandardPayList(UIEmployeePayrollDetailsLineBase line)
        {
            IsDirty = true;
            for (int i = 0; i < StandardPayList.Count; i++)
            {
                if (StandardPayList[i].PayrollCategoryId == line.PayrollCategoryId)
                {
                    StandardPayList.RemoveAt(i);
                    StandardPay.RemoveAt(i);
                    RemoveFromPayrollHistoryRegister(line);
                    line.Amount = 0;
                    if (line.Hours.HasValue)
                    {
                        line.Hours = default(decimal);
                    }
                    break;
                }
            }
        }

        [BusinessEntityPropertyMapping("TaxFileNumber")]
        public string TaxFileNum
        {
            get { return BusinessObject.TaxFileNumber; }
            set
            {
                if (BusinessObject.TaxFileNumber != value)
                {
                    IsDirty = true;
                    BusinessObject.TaxFileNumber = value;
                }
            }
        }

        /// <summary>
        /// Reads 1 when the business object holds no tax table id. The setter compares against the
        /// stored value, so setting 1 while none is stored still writes 1 and marks the object
        /// dirty.
        /// </summary>
        public int TaxTableId
        {
            get { return BusinessObject.TaxTableId ?? 1; }
            set
            {
                if (BusinessObject.TaxTableId != value)
                {
                    IsDirty = true;
                    BusinessObject.TaxTableId = value;
                }
            }
        }

        /// <summary>
        /// Finds the tax table by id among all tax tables and maps some descriptions to other
        /// tables or wording; an unknown id gives null. When a replacement table is found,
        /// BusinessObject.TaxTableId is switched to its id directly.
        /// </summary>
        private UITaxTable BuildUITaxTable(int? taxTableId)
        {
            var taxTables = Context.CreateService<ITaxTableService>(false).GetAllItems().ToList();
            var taxTable = taxTables.FirstOrDefault(x => x.Id == taxTableId);

            if (taxTable == null)
            {
                return null;
            }

            // Both searches are ordinal and case-sensitive, and -1 means the marker is absent.
            int helpIndexofTable = taxTable.Description.LastIndexOf("HELP", StringComparison.Ordinal);
            int fsIndexofTable = taxTable.Description.LastIndexOf("FS", StringComparison.Ordinal);

            // " HELP" becomes " FS" when the description has no "FS", or is removed when it
            // already has one; then every "FS" becomes "STSL". "A HELP" gives "A FS" and then "A
            // STSL". "A FS HELP" gives "A FS" and then "A STSL".
            var remappingFSTaxTableDescription = taxTable.Description.Replace
                (" HELP", fsIndexofTable == -1 ? " FS" : "");
            var remappingSTSLTaxTableDescription = remappingFSTaxTableDescription.Replace("FS", "STSL");
            // Only descriptions containing "HELP" switch tables: first to a table named with the
            // STSL form, else to one named with the FS form. If neither exists, the original table
            // is kept.
            if (helpIndexofTable != -1)
            {
                var newTaxTable = taxTables.FirstOrDefault(x => x.Description == remappingSTSLTaxTableDescription);
                if (newTaxTable != null)
                {
                    taxTable = newTaxTable;
                    BusinessObject.TaxTableId = taxTable.Id;
                }
                else
                {
                    var newTaxTable1 = taxTables.FirstOrDefault(x => x.Description == remappingFSTaxTableDescription);
                    if (newTaxTable1 != null)
                    {
                        taxTable = newTaxTable1;
                        BusinessObject.TaxTableId = taxTable.Id;
                    }
                }
            }
            // A table still described with "FS" gets the STSL form of the remapped description.
            // This changes the Description of the fetched table object itself.
            if (taxTable.Description.Contains("FS"))
            {
                taxTable.Description = remappingSTSLTaxTableDescription;
            }

            // A table described exactly "Working Holiday Maker" is swapped for the "Working
            // Holiday Maker - Registered" table when that exists; otherwise its own description
            // gets " - Registered" appended. Every other table is wrapped as it is.
            if (taxTable.Description != "Working Holiday Maker")
            {
                return BuildUIObject<ITaxTable, UITaxTable>(taxTable);
            }
            var newWhmTaxTable = taxTables.FirstOrDefault(x => x.Description == "Working Holiday Maker - Registered");
            if (newWhmTaxTable != null)
            {
                taxTable = newWhmTaxTable;
                BusinessObject.TaxTableId = taxTable.Id;
            }
            else
            {
                taxTable.Description = taxTable.Description + " - Registered";
            }

            return BuildUIObject<ITaxTable, UITaxTable>(taxTable);
        }


        /// <summary>
        /// Built through BuildUITaxTable on first read, which can change TaxTableId as a side
        /// effect. The setter ignores null.
        /// </summary>
        [BusinessEntityPropertyMapping("TaxTableId")]
        public UITaxTable TaxTable
        {
            get
            {
                if (_taxTable == null)
                {
                    _taxTable = BuildUITaxTable(BusinessObject.TaxTableId);
                }

                return _taxTable;
            }
            set
            {
                if (value != null)
                {
                    IsDirty = true;
                    BusinessObject.TaxTableId = value.Id;
                    _taxTable = value;
                }
            }
        }

        //WithholdingVariationRate

        public decimal WithholdingVariationRate
        {
            get { return BusinessObject.WithholdingVariationRate; }
            set
            {
                if (BusinessObject.WithholdingVariationRate != value)
                {
                    IsDirty = true;
                    BusinessObject.WithholdingVariationRate = value;
                }
            }
        }

        //TotalRebates

        public decimal TotalRebates
        {
            get { return BusinessObject.TotalRebates; }
            set
            {
                if (BusinessObject.TotalRebates != value)
                {
                    IsDirty = true;
                    BusinessObject.TotalRebates = value;
                }
            }
        }

        //ExtraTax

        public decimal ExtraTax
        {
            get { return BusinessObject.ExtraTax; }
            set
            {
                if (BusinessObject.ExtraTax != value)
                {
                    IsDirty = true;
                    BusinessObject.ExtraTax = value;
                }
            }
        }

        public decimal BillingRate
        {
            get { return BusinessObject.BillingRate; }
            set
            {
                if (BusinessObject.BillingRate != value)
                {
                    IsDirty = true;
                    BusinessObject.BillingRate = value;
                }
            }
        }

        public decimal CostPerHour
        {
            get { return BusinessObject.CostPerHour; }
            set
            {
                if (BusinessObject.CostPerHour != value)
                {
                    IsDirty = true;
                    BusinessObject.CostPerHour = value;
                }
            }
        }

        public int? CategoryId
        {
            get { return BusinessObject.CategoryId; }
            set
            {
                if (BusinessObject.CategoryId != value)
                {
                    IsDirty = true;
                    BusinessObject.CategoryId = value;
                }
            }
        }

        [BusinessEntityPropertyMapping("CategoryId")]
        public UICategoryLookup Category
        {
            get
            {
                if (_category == null)
                {
                    _category = BuildLookup<UICategoryLookup, ICategoryLookup>(BusinessObject.CategoryId);
                }

                return _category;
            }
            // Always marks the object dirty. For null it clears both CategoryId and the cached
            // lookup.
            set
            {
                IsDirty = true;
                if (value != null)
                {
                    BusinessObject.CategoryId = value.Id;
                    _category = value;
                }
                else
                {
                    BusinessObject.CategoryId = null;
                    _category = null;
                }
            }
        }

        private void AddToPayrollHistoryRegister(UIEmployeePayrollDetailsLineBase line)
        {
            //Checks if the category is already added in the register list
            var alreadyHasCategoryRegister = EmployeePayrollCategoryRegistersUIList.Where(r => r.PayrollCategoryId == line.PayrollCategoryId)
                                                        .FirstOrDefault() != null;
            // Reading EmployeePayrollCategoryRegistersUIList above may load the registers first.
            // That load already adds a default register for every line then in StandardPayList,
            // including a line just added, so in that case the check finds it and nothing more is
            // done.
            if (alreadyHasCategoryRegister == false)
            {
                IsDirty = true;
                // Injected settings are used when present. Settings fetched here are not kept, and
                // without settings no register is added.
                var payrollSettings = _payrollSettings ??
                            Context.CreateService<IPayrollSettingsService>(false).GetPayrollSettings();
                if (payrollSettings != null)
                {
                    // The register is keyed on the settings' current year, this object's Id, the
                    // line's category and the category type derived from it. It is added to both
                    // lists, and its UI wrapper takes this object's Context and current pay
                    // history period.
                    var key = new EmployeePayrollCategoryRegistersKey(payrollSettings.CurrentYear,
                        Id,
                        line.PayrollCategoryId,
                        UIEmployeePayrollCategoryRegisters.GetPayrollCategoryType(line.PayrollCategory));
                    var register = PayHistoryCategoryRegisterService.GetItemByKey(key);
                    EmployeePayrollCategoryRegistersBLList.Add(register);

                    var uiRegister = BuildUIObject<IEmployeePayrollCategoryRegisters, UIEmployeePayrollCategoryRegisters>(register);
                    uiRegister.SetContext(Context);
                    uiRegister.PayHistoryPeriod = PayHistoryPeriod;
                    EmployeePayrollCategoryRegistersUIList.Add(uiRegister);
                }
            }
        }

        /// <summary>
        /// While the employee has a termination date, a matching register is kept and its amounts
        /// are zeroed. Otherwise a register is removed only if it is new and totals 0. The BL
        /// register removed is the one behind the removed UI register.
        /// </summary>
        private void RemoveFromPayrollHistoryRegister(UIEmployeePayrollDetailsLineBase line)
        {
            IsDirty = true;
            // Returns right after the first removal, so the index shift caused by RemoveAt never
            // affects the loop. In the termination case the loop goes on and zeroes every register
            // whose category matches.
            for (int i = 0; i < EmployeePayrollCategoryRegistersUIList.Count; i++)
            {
                if (TerminationDate.HasValue && EmployeePayrollCategoryRegistersUIList[i].PayrollCategoryId == line.PayrollCategoryId)
                {
                    EmployeePayrollCategoryRegistersUIList.ElementAt(i).Registers.ForEach(x => x.TotalAmount = 0);
                }
                else if (EmployeePayrollCategoryRegistersUIList[i].PayrollCategoryId == line.PayrollCategoryId
                    && EmployeePayrollCategoryRegistersUIList[i].TotalRegistersAmount() == 0 
                    && EmployeePayrollCategoryRegistersUIList[i].IsNew)
                {
                    //Remove only when it is a new and the total amount of the register is 0,
                    //for the case when a new category is added under the Pay History Category section,
                    //the system will do the same check and will only remove it on refresh even they input 0 from the UI.
                    EmployeePayrollCategoryRegistersBLList.Remove(EmployeePayrollCategoryRegistersUIList[i].BusinessObject);
                    EmployeePayrollCategoryRegistersUIList.RemoveAt(i);
                    return;
                }
            }
        }

        public PayrollReportPeriod PayHistoryPeriod
        {
            get { return _payHistoryPeriod; }
            // The period is stored only when the UI register list can be had, and reading that
            // list may load the registers. The period is then pushed to every UI register, and UI
            // registers built later take it when created. If no list is available, the value is
            // dropped.
            set
            {
                if (EmployeePayrollCategoryRegistersUIList != null)
                {
                    IsDirty = true;
                    _payHistoryPeriod = value;
                    foreach (
                        UIEmployeePayrollCategoryRegisters employeePayrollCategoryRegisters in
                            EmployeePayrollCategoryRegistersUIList)
                    {
                        employeePayrollCategoryRegisters.PayHistoryPeriod = value;
                    }
                }
            }
        }

        public bool IsPayHistoryDataLoaded
        {
            // Tests the field directly, so asking never triggers the service load.
            get { return _employeePayrollCategoryRegistersBLList != null; }
        }

        /// <summary>
        /// Lets a caller supply settings so that register loading and creation need not fetch them.
        /// </summary>
        public void InjectPayrollSettings(IPayrollSettings payrollSettings)
        {
            _payrollSettings = payrollSettings;
        }

        /// <summary>
        /// Preloads the business registers as a copy of the given sequence, and a null sequence
        /// throws from ToList. The getter then skips its own service load, including the default
        /// registers it adds for standard pay lines. A UI register list already built keeps the
        /// wrappers made from the earlier list.
        /// </summary>
        public void InjectEmployeePayrollCategoryRegisters(IEnumerable<IEmployeePayrollCategoryRegisters> registers)
        {
            _employeePayrollCategoryRegistersBLList = registers.ToList();
        }

        private IList<IEmployeePayrollCategoryRegisters> EmployeePayrollCategoryRegistersBLList
        {
            get
            {
                // Loaded once from the service by this Id and the settings' current year. With no
                // settings the field stays null, so every read tries again.
                if (_employeePayrollCategoryRegistersBLList == null)
                {
                    var settingsService = Context.CreateService<IPayrollSettingsService>(false);
                    if (_payrollSettings == null)
                    {
                        _payrollSettings = settingsService.GetPayrollSettings();
                    }
                    var payrollSettings = _payrollSettings;
                    if (payrollSettings != null)
                    {
                        _employeePayrollCategoryRegistersBLList = PayHistoryCategoryRegisterService.GetRegistersByEmployeePayrollDetailsAndYear(Id, payrollSettings.CurrentYear).ToList();
                        //To add default data of registers for standard pay for UI only
                        //since on the backend all lines automatically have a register
                        foreach (
                            var stdPayLine in StandardPayList)
                        {
                            int stdPayrollCategoryId = stdPayLine.PayrollCategoryId;
                            // SingleOrDefault throws if two loaded registers share the category. A
                            // missing register is fetched by key, and WageType is set to 0 for a
                            // salary line, 1 for an hourly line and null otherwise. The UI list
                            // getter groups wage registers by these two values.
                            if (
                                _employeePayrollCategoryRegistersBLList.Where(a => a.PayrollCategoryId == stdPayrollCategoryId)
                                    .SingleOrDefault() == null)
                            {
                                var key = new EmployeePayrollCategoryRegistersKey(payrollSettings.CurrentYear,
                                    Id,
                                    stdPayrollCategoryId,
                                    UIEmployeePayrollCategoryRegisters.GetPayrollCategoryType(stdPayLine.PayrollCategory));
                                var register = PayHistoryCategoryRegisterService.GetItemByKey(key);

                                if (stdPayLine is UIEmployeePayrollDetailsSalaryLine )
                                {
                                    register.WageType = 0; 
                                }
                                else if (stdPayLine is UIEmployeePayrollDetailsHourlyLine)
                                {
                                    register.WageType = 1; 
                                }
                                else
                                {
                                    register.WageType = null;
                                }
                                    
                                _employeePayrollCategoryRegistersBLList.Add(register);
                            }
                        }
                    }
                }
                return _employeePayrollCategoryRegistersBLList;
            }
        }

        /// <summary>
        /// Drops only the UI-side caches, so the business registers and StandardPay stay as they
        /// are. The next reads rebuild the UI lines and registers, and the rebuilt StandardPayList
        /// recalculates the hourly lines once with the base hourly hours reset.
        /// </summary>
        public void ResetRegistersAndStandardPayList()
        {
            _employeePayrollCategoryRegistersUIList = null;
            _standardPayList = null;
            _recalculate = true;
        }

        public List<UIEmployeePayrollCategoryRegisters> EmployeePayrollCategoryRegistersUIList
        {
            get
            {
                if (_employeePayrollCategoryRegistersUIList == null && EmployeePayrollCategoryRegistersBLList != null)
                {
                    // Built once, and only when the business list is available. Registers are
                    // wrapped in a fixed order: hourly wages (WageType 1), salary wages (WageType
                    // 0), allowances, both super types, tax, deductions, reimbursements, then
                    // leave loading. A register of any other type, or a wage register with another
                    // WageType, gets no UI entry.
                    _employeePayrollCategoryRegistersUIList = new List<UIEmployeePayrollCategoryRegisters>();
                    var standardHourlyWageRegisters =
                     EmployeePayrollCategoryRegistersBLList.Where(
                         x => x.PayrollCategoryType == PayrollCategoryType.Wage && x.WageType == 1);
                    var standardSalaryWageRegisters =
                        EmployeePayrollCategoryRegistersBLList.Where(x => x.PayrollCategoryType == PayrollCategoryType.Wage && x.WageType == 0);
                    var standardAllowanceRegisters =
                        EmployeePayrollCategoryRegistersBLList.Where(
                            x => x.PayrollCategoryType == PayrollCategoryType.Allowance);
                    var standardSuperRegisters =
                        EmployeePayrollCategoryRegistersBLList.Where(
                            x => x.PayrollCategoryType == PayrollCategoryType.Super || x.PayrollCategoryType == PayrollCategoryType.SuperContributionsOnTopOfAmount);
                    var standardBackTaxRegisters =
                        EmployeePayrollCategoryRegistersBLList.Where(
                            x => x.PayrollCategoryType == PayrollCategoryType.Tax
                );
                    var standardDeductionRegisters =
                        EmployeePayrollCategoryRegistersBLList.Where(
                            x => x.PayrollCategoryType == PayrollCategoryType.Deduction);
                    var standardReimbursementRegisters =
                        EmployeePayrollCategoryRegistersBLList.Where(
                            x => x.PayrollCategoryType == PayrollCategoryType.Reimbursement);
                    var standardLeaveLoadingRegisters =
                        EmployeePayrollCategoryRegistersBLList.Where(
                            x => x.PayrollCategoryType == PayrollCategoryType.LeaveLoad);
                    CreateEmployeePayrollCategoryRegistersUIList(_employeePayrollCategoryRegistersUIList,
                        standardHourlyWageRegisters.ToList());
                    CreateEmployeePayrollCategoryRegistersUIList(_employeePayrollCategoryRegistersUIList,
                        standardSalaryWageRegisters.ToList());
                    CreateEmployeePayrollCategoryRegistersUIList(_employeePayrollCategoryRegistersUIList,
                        standardAllowanceRegisters.ToList()
                        );
                    CreateEmployeePayrollCategoryRegistersUIList(_employeePayrollCategoryRegistersUIList,
                        standardSuperRegisters.ToList());
                    CreateEmployeePayrollCategoryRegistersUIList(_employeePayrollCategoryRegistersUIList,
                        standardBackTaxRegisters.ToList()
                        );
                    CreateEmployeePayrollCategoryRegistersUIList(_employeePayrollCategoryRegistersUIList,
                        standardDeductionRegisters.ToList());
                    CreateEmployeePayrollCategoryRegistersUIList(_employeePayrollCategoryRegistersUIList,
                        standardReimbursementRegisters.ToList());
                    CreateEmployeePayrollCategoryRegistersUIList(_employeePayrollCategoryRegistersUIList,
                        standardLeaveLoadingRegisters.ToList()
                        );
                }
                return _employeePayrollCategoryRegistersUIList;
            }
        }

        /// <summary>
        /// Wraps each register in the given list, gives it this object's Context and current pay
        /// history period, and appends it to the target list in order. Inside this method the
        /// second parameter hides the property of the same name.
        /// </summary>
        private void CreateEmployeePayrollCategoryRegistersUIList(List<UIEmployeePayrollCategoryRegisters> employeePayrollCategoryRegistersUIList, IList<IEmployeePayrollCategoryRegisters> EmployeePayrollCategoryRegistersBLList)
        {
            foreach (var register in EmployeePayrollCategoryRegistersBLList)
            {
                var uiRegister = BuildUIObject<IEmployeePayrollCategoryRegisters, UIEmployeePayrollCategoryRegisters>(register);
                uiRegister.SetContext(Context);
                uiRegister.PayHistoryPeriod = PayHistoryPeriod;
                employeePayrollCategoryRegistersUIList.Add(uiRegister);
            }
        }

        /// <summary>
        /// Asked for from Context on each read and not cached here. It loads the registers for a
        /// year and fetches single registers by key.
        /// </summary>
        public IEmployeePayrollCategoryRegistersService PayHistoryCategoryRegisterService
        {
            get
            {
                return Context.CreateService<IEmployeePayrollCategoryRegistersService>(false);
            }
        }
    }
}
