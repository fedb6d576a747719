// Business-layer stand-in.
using System;
using System.Globalization;

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// A value kept in an entity's Properties bag under a key.
    /// </summary>
    [Serializable]
    public class PropertyObject
    {
        public PropertyObject(int intValue)
        {
            Value = intValue;
        }

        public PropertyObject(bool boolValue)
        {
            Value = boolValue;
        }

        public object Value { get; }

        public int ToIntOrDefault(int defaultValue = 0)
        {
            if (Value == null)
            {
                return defaultValue;
            }
            if (Value is int i)
            {
                return i;
            }
            int parsed;
            return int.TryParse(Convert.ToString(Value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : defaultValue;
        }

        public int ToInt()
        {
            return Convert.ToInt32(Value, CultureInfo.InvariantCulture);
        }

        public bool ToBoolOrDefault(bool defaultValue = false)
        {
            if (Value == null)
            {
                return defaultValue;
            }
            if (Value is bool b)
            {
                return b;
            }
            bool parsed;
            return bool.TryParse(Convert.ToString(Value, CultureInfo.InvariantCulture), out parsed) ? parsed : defaultValue;
        }

        public DateTime ToDateTime()
        {
            if (Value is DateTime d)
            {
                return d;
            }
            return DateTime.Parse(Convert.ToString(Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
        public bool ToBool()
        {
            return Convert.ToBoolean(Value, CultureInfo.InvariantCulture);
        }
    }
}
