// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Security.Licensing;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The records of one company file, kept in memory for the life of the process, by object set.
    /// Reads hand out copies and saves store a copy, so a record changes only when it is saved.
    /// Every save stamps a new row version and a new id for a new record.
    /// </summary>
    public class CompanyFileData
    {
        private readonly object _mutex = new object();
        private readonly Dictionary<SetType, List<object>> _sets = new Dictionary<SetType, List<object>>();
        private readonly Dictionary<int, string> _passwords = new Dictionary<int, string>();
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public CompanyFileData(string path) : this(path, Guid.NewGuid())
        {
        }

        public CompanyFileData(string path, Guid id)
        {
            Path = path;
            Id = id;
        }

        /// <summary>
        /// Once set, every change is written to the file at <see cref="Path"/>.
        /// </summary>
        public bool IsWrittenToFile { get; private set; }

        /// <summary>
        /// When the file was last written from these records.
        /// </summary>
        public DateTime WrittenAt { get; private set; }

        /// <summary>
        /// Writes the records to the file at <see cref="Path"/>, now and after every change.
        /// </summary>
        public void WriteToFile()
        {
            lock (_mutex)
            {
                IsWrittenToFile = true;
                CompanyFileStore.Write(this);
                WrittenAt = System.IO.File.GetLastWriteTimeUtc(Path);
            }
        }

        internal Dictionary<SetType, List<object>> Sets => _sets;

        internal Dictionary<int, string> Passwords => _passwords;

        internal Dictionary<string, object> Properties => _properties;

        public string Path { get; }

        public Guid Id { get; }

        /// <summary>
        /// The file's licence as stored in it: a new file's is not activated.
        /// </summary>
        public ICompanyFileLicence Licence { get; set; }

        public IProductProfile ProductProfile { get; set; }

        public IEnumerable<T> List<T>(SetType setType) where T : class
        {
            lock (_mutex)
            {
                return Rows(setType).Select(Record.Copy).OfType<T>().ToList();
            }
        }

        public T Get<T>(SetType setType, int id) where T : class
        {
            lock (_mutex)
            {
                return Record.Copy(Rows(setType).FirstOrDefault(r => Record.Get<int>(r, "Id") == id)) as T;
            }
        }

        public T Single<T>(SetType setType) where T : class
        {
            lock (_mutex)
            {
                return Record.Copy(Rows(setType).FirstOrDefault()) as T;
            }
        }

        public T Find<T>(SetType setType, Func<T, bool> match) where T : class
        {
            return List<T>(setType).FirstOrDefault(match);
        }

        /// <summary>
        /// Stores a copy of the record; a record without an id gets the next free one. Returns the
        /// stored id.
        /// </summary>
        public int Save(SetType setType, object record)
        {
            lock (_mutex)
            {
                var rows = Rows(setType);
                var stored = Record.Copy(record);
                var id = Record.Get<int>(stored, "Id");
                if (id == 0)
                {
                    // Payroll categories of every kind share one run of ids, as a pay run reads them by id.
                    var taken = PayrollCategorySets.Contains(setType) ? PayrollCategorySets.SelectMany(Rows).ToList() : rows;
                    id = taken.Count == 0 ? 1 : taken.Max(r => Record.Get<int>(r, "Id")) + 1;
                    Record.Set(stored, "Id", id);
                }
                var version = RowVersion.Next();
                Record.Set(stored, "ChangeCtr", version);

                var index = rows.FindIndex(r => Record.Get<int>(r, "Id") == id);
                // The version of a record's first save is kept with it: the order records were entered in.
                Record.Set(stored, "EnteredCtr", index >= 0 ? Record.Get<byte[]>(rows[index], "EnteredCtr") : version);
                if (index >= 0)
                {
                    rows[index] = stored;
                }
                else
                {
                    rows.Add(stored);
                }
                Changed();
                return id;
            }
        }

        public bool Delete(SetType setType, int id)
        {
            lock (_mutex)
            {
                var deleted = Rows(setType).RemoveAll(r => Record.Get<int>(r, "Id") == id) > 0;
                Changed();
                return deleted;
            }
        }

        public void SetPassword(int userId, string password)
        {
            lock (_mutex)
            {
                _passwords[userId] = password ?? string.Empty;
                Changed();
            }
        }

        public bool CheckPassword(int userId, string password)
        {
            lock (_mutex)
            {
                return _passwords.TryGetValue(userId, out var stored) && stored == (password ?? string.Empty);
            }
        }

        /// <summary>
        /// Company properties by name (feature flags and the like); null when not stored.
        /// </summary>
        public object GetProperty(string name)
        {
            lock (_mutex)
            {
                return _properties.TryGetValue(name, out var value) ? value : null;
            }
        }

        public void SetProperty(string name, object value)
        {
            lock (_mutex)
            {
                _properties[name] = value;
                Changed();
            }
        }

        /// <summary>
        /// Runs the work; when it answers false, every record and property is put back as it was
        /// before it, so a refused batch stores nothing.
        /// </summary>
        public bool Attempt(Func<bool> work)
        {
            lock (_mutex)
            {
                var sets = _sets.ToDictionary(set => set.Key, set => set.Value.ToList());
                var properties = _properties.ToList();
                if (work())
                {
                    return true;
                }
                _sets.Clear();
                foreach (var set in sets)
                {
                    _sets[set.Key] = set.Value;
                }
                _properties.Clear();
                foreach (var property in properties)
                {
                    _properties[property.Key] = property.Value;
                }
                Changed();
                return false;
            }
        }

        private void Changed()
        {
            if (IsWrittenToFile)
            {
                WriteToFile();
            }
        }

        /// <summary>
        /// The sets of payroll categories, one a kind.
        /// </summary>
        public static readonly SetType[] PayrollCategorySets =
        {
            SetType.WagesPayrollCategory, SetType.DeductionPayrollCategory, SetType.EntitlementPayrollCategory, SetType.ExpensePayrollCategory,
            SetType.SuperannuationDeductionAfterTaxPayrollCategory, SetType.SuperannuationDeductionBeforeTaxPayrollCategory,
            SetType.SuperannuationExpensePayrollCategory, SetType.TaxPayrollCategory,
        };

        private List<object> Rows(SetType setType)
        {
            if (!_sets.TryGetValue(setType, out var rows))
            {
                rows = new List<object>();
                _sets[setType] = rows;
            }
            return rows;
        }
    }
}
