using System;
using System.Collections.Generic;
using System.Reflection;

namespace WP.Plugins
{
    public static class Helper
    {
        /// <summary>
        /// Public instance fields in declaration order, those of base classes first.
        /// </summary>
        public static IEnumerable<FieldInfo> GetFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                fields.InsertRange(0, t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            }
            return fields;
        }

        /// <summary>
        /// An instance method of any access, or null.
        /// </summary>
        public static MethodInfo GetMethod(Type type, string name)
        {
            return type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        }
    }
}
