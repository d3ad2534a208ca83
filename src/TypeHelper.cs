/*
 * Converts a value to a type in a fixed order. Null becomes the type's default, a nullable target
 * is unwrapped, and an instance of the type is returned as is. Everything else goes through the
 * string, enum, bool or invariant-culture Convert rules.
 */
using System;
using System.Globalization;

namespace WP.Plugins
{
    /// <summary>
    /// Converts a text or number to a scalar type: numbers, bool, string, enums.
    /// </summary>
    public static class TypeHelper
    {
        public static object ChangeType(object value, Type type)
        {
            if (value == null)
            {
                // Nullable targets are value types too; for them CreateInstance yields null.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (Nullable.GetUnderlyingType(type) != null)
            {
                type = Nullable.GetUnderlyingType(type);
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            string text = value as string;
            if (type.IsEnum)
            {
                long number;
                // Text that is not a number is taken as an enum name, matched ignoring case; "2"
                // or 2 is taken by value.
                if (text != null && !long.TryParse(text, out number))
                {
                    return Enum.Parse(type, text, true);
                }
                return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (type == typeof(bool) && text != null)
            {
                text = text.Trim();
                return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
