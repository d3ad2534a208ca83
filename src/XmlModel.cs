using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The data tables, by row type name, each keyed by the rows' id as text.
/// </summary>
public class XmlModel : Model
{
    private Dictionary<string, Dictionary<string, object>> mTables = new Dictionary<string, Dictionary<string, object>>();

    /// <summary>
    /// Adds or replaces the table whose rows are of the type with this full name.
    /// </summary>
    public void AddXml(string name, Dictionary<string, object> data)
    {
        mTables[name] = data;
    }

    public T GetXmlItem<T>(object id)
    {
        Dictionary<string, object> table;
        object row;
        if (id != null && mTables.TryGetValue(typeof(T).FullName, out table)
            && table.TryGetValue(Convert.ToString(id, CultureInfo.InvariantCulture), out row))
        {
            return (T)row;
        }
        return default(T);
    }

    public List<T> GetXmlItems<T>()
    {
        List<T> list = new List<T>();
        Dictionary<string, object> table;
        if (mTables.TryGetValue(typeof(T).FullName, out table))
        {
            foreach (object row in table.Values)
            {
                list.Add((T)row);
            }
        }
        return list;
    }

    public static T Get<T>(object id)
    {
        return ModelManager.GetModel<XmlModel>().GetXmlItem<T>(id);
    }

    /// <summary>
    /// Every row of table T, in the order the table lists them.
    /// </summary>
    public static List<T> GetAll<T>()
    {
        return ModelManager.GetModel<XmlModel>().GetXmlItems<T>();
    }
}
