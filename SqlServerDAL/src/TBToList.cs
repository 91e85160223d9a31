/*
 * Maps between DataTable rows and lists of objects of type T, using reflection over T's public
 * properties. ConvertToModel matches each property to a column of the same name and copies raw
 * values, leaving properties that have no column or a null value at their defaults. ToList instead
 * pairs properties with columns by position in a list built by GetColumnNames, and parses each
 * value from its string form for a fixed set of primitive types. ToDataTableTow goes the other
 * way, building one column per property of the list's first element and one row per element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace SqlServerDAL
{
    /// <summary>
    /// The new() constraint lets both readers construct a fresh T for every row.
    /// </summary>
    public class TBToList<T> where T : new()
    {
        //datatable转成实体类
        public List<T> ConvertToModel(DataTable dt)
        {
            List<T> list = new List<T>();
            string name = "";
            foreach (DataRow row in dt.Rows)
            {
                T t = new T();
                // Only public properties are considered; columns with no property of the same name
                // are ignored.
                PropertyInfo[] ps = t.GetType().GetProperties();
                foreach (PropertyInfo pi in ps)
                {
                    name = pi.Name;
                    if (dt.Columns.Contains(name))
                    {
                        if (!pi.CanWrite)
                        {
                            continue;
                        }
                        object value = row[name];
                        // DBNull leaves the property at the default it got from new T().
                        if (value != DBNull.Value)
                        {
                            // The value is assigned without conversion, so the column's runtime
                            // type must be assignable to the property type or SetValue throws.
                            pi.SetValue(t, value, null);
                        }
                    }
                }
                list.Add(t);
            }
            // An empty table gives an empty list, never null.
            return list;
        }




        /// <summary>
        /// DtToList2.0的方法
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<T> ToList(DataTable dt)
        {
            // Unlike ConvertToModel, a null or empty table returns null rather than an empty list,
            // so callers must check for null.
            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }

            PropertyInfo[] propertyInfoArray = typeof(T).GetProperties();

            List<string> listColumnName = GetColumnNames(dt.Columns);

            List<T> listValue = new List<T>();
            T info = default(T);

            foreach (DataRow row in dt.Rows)
            {
                info = new T();
                // index advances once for every property, in step with listColumnName; a property
                // of a type not handled below takes its entry and sets nothing.
                int index = 0;
                foreach (PropertyInfo p in propertyInfoArray)
                {
                    string column = listColumnName[index++];
                    // A property with no column or no setter keeps its default, and so does one
                    // that is not a string when the column holds a database null.
                    if (column == null || !p.CanWrite || (p.PropertyType != typeof(string) && row[column] == DBNull.Value))
                    {
                        continue;
                    }
                    // string类型
                    if (p.PropertyType == typeof(string))
                    {
                        // DBNull.ToString gives an empty string, so null columns become empty
                        // strings here.
                        p.SetValue(info, row[column].ToString(), null);
                    }
                    // int类型
                    else if (p.PropertyType == typeof(int))
                    {
                        // int.Parse also throws on text outside the int range, for example a
                        // column holding 3000000000.
                        p.SetValue(info, int.Parse(row[column].ToString()), null);
                    }
                    // Bool类型
                    else if (p.PropertyType == typeof(bool))
                    {
                        // bool.Parse accepts only True or False text, in any case, so a column
                        // holding 1 or 0 throws.
                        p.SetValue(info, bool.Parse(row[column].ToString()), null);
                    }
                    // DateTime类型
                    else if (p.PropertyType == typeof(DateTime))
                    {
                        // Parsed with the current culture's date format.
                        p.SetValue(info, DateTime.Parse(row[column].ToString()), null);
                    }
                    // float类型
                    else if (p.PropertyType == typeof(float))
                    {
                        p.SetValue(info, float.Parse(row[column].ToString()), null);
                    }
                    // Double类型
                    else if (p.PropertyType == typeof(double))
                    {
                        p.SetValue(info, double.Parse(row[column].ToString()), null);
                    }
                }
                listValue.Add(info);
            }

            return listValue;
        }

        //获取datatable中包含的属性
        private List<string> GetColumnNames(DataColumnCollection dcc)
        {
            PropertyInfo[] propertyInfoArray = typeof(T).GetProperties();
            // Order follows T's properties, not the columns, which lets ToList index this list in
            // step with its own property loop: one entry a property, null when no column has its name.
            List<string> listColumnName = new List<string>(dcc.Count);
            foreach (PropertyInfo p in propertyInfoArray)
            {
                string name = null;
                foreach (DataColumn dc in dcc)
                {
                    // Case-insensitive test of the whole name: property Id matches column ID but
                    // not a column named PId.
                    if (dc.ColumnName.ToLower() == p.Name.ToLower())
                    {
                        name = dc.ColumnName;
                    }
                }
                listColumnName.Add(name);
            }
            return listColumnName;
        }

        /// <summary>
        /// 转DataTable方法2.0
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public DataTable ToDataTableTow(IList list)
        {
            DataTable result = new DataTable();
            // An empty list yields a table with no columns, since the schema comes from the first
            // element.
            if (list.Count > 0)
            {
                // Every element is read with the first element's property list, so all elements
                // must be of that type or derive from it.
                PropertyInfo[] propertys = list[0].GetType().GetProperties();
                foreach (PropertyInfo pi in propertys)
                {
                    // DataColumn takes no Nullable type, so a nullable property gets a column of its
                    // underlying type.
                    result.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                }

                for (int i = 0; i < list.Count; i++)
                {
                    ArrayList tempList = new ArrayList();
                    foreach (PropertyInfo pi in propertys)
                    {
                        object obj = pi.GetValue(list[i], null);
                        tempList.Add(obj);
                    }
                    object[] array = tempList.ToArray();
                    // true accepts changes, so loaded rows are left in the Unchanged state rather
                    // than Added.
                    result.LoadDataRow(array, true);
                }
            }
            return result;
        }
    }
}
