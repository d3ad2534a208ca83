/*
 * Turns loosely typed decoded values into a requested type, with Get and SetValue calling each
 * other down through nested objects and lists. Get tries its cases in a fixed order. A null gives
 * the type's default, and a value that already fits is returned as is. A list becomes an array or
 * a new list, an ASObject becomes a new instance filled by SetValue, and anything else goes to
 * TypeHelper.ChangeType. SetValue converts each field value or list item through Get again, using
 * ElementType to find a list's item type.
 */
using System;
using System.Collections;
using System.Reflection;
using WP.Plugins;

/// <summary>
/// Builds typed values from decoded server data (ASObject, arrays of object, numbers, strings).
/// </summary>
public static class ObjectHelper
{
    public static T Get<T>(object source)
    {
        return (T)Get(source, typeof(T));
    }

    /// <summary>
    /// Objects are filled by public field of the same name, lists and arrays item by item, scalars converted.
    /// </summary>
    public static object Get(object source, Type type)
    {
        if (source == null)
        {
            // Activator.CreateInstance on a value type gives its default, so a missing int field
            // becomes 0 rather than failing the unboxing in Get<T>.
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        // This comes before the list cases, so a source that already fits the requested list type
        // is returned as the same object, not copied.
        if (type.IsInstanceOfType(source))
        {
            return source;
        }
        if (type.IsArray && source is IList)
        {
            IList items = (IList)source;
            Type element = type.GetElementType();
            Array array = Array.CreateInstance(element, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                array.SetValue(Get(items[i], element), i);
            }
            return array;
        }
        if (source is IList && typeof(IList).IsAssignableFrom(type))
        {
            // The list type needs a public parameterless constructor, as List<StoneValue> has.
            IList list = (IList)Activator.CreateInstance(type);
            SetValue(list, source);
            return list;
        }
        if (source is ASObject)
        {
            // The target type needs a public parameterless constructor.
            object target = Activator.CreateInstance(type);
            SetValue(target, source);
            return target;
        }
        return TypeHelper.ChangeType(source, type);
    }

    /// <summary>
    /// Fills an existing object from an ASObject, or adds converted items to an existing list.
    /// </summary>
    public static void SetValue(object target, object source)
    {
        if (target is IList && source is IList)
        {
            IList list = (IList)target;
            // For List<StoneValue> this gives StoneValue. A non-generic list gives object, so each
            // item passes through Get unchanged.
            Type element = ElementType(target.GetType());
            foreach (object item in (IList)source)
            {
                list.Add(Get(item, element));
            }
            return;
        }
        ASObject data = source as ASObject;
        if (target == null || data == null)
        {
            return;
        }
        Type type = target.GetType();
        foreach (var pair in data)
        {
            // Matching is by exact, case-sensitive name, and keys with no public instance field
            // are skipped silently.
            FieldInfo field = type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                field.SetValue(target, Get(pair.Value, field.FieldType));
            }
        }
    }

    private static Type ElementType(Type listType)
    {
        foreach (Type face in listType.GetInterfaces())
        {
            if (face.IsGenericType && face.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>))
            {
                return face.GetGenericArguments()[0];
            }
        }
        return typeof(object);
    }
}
