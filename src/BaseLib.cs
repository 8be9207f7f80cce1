/*
 * Fills a table from a json array of row objects by reflection, matching each row key exactly to a
 * public field of T and converting the value recursively in ToValue. Parse appends to m_infoList,
 * so parsing twice keeps both sets of rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// A config table: one row object per json row, each json key filling the row's field of the same
/// name (numbers, strings, booleans, enums, and lists and string-keyed maps of them).
/// </summary>
public class BaseLib<T> : IConfigLib where T : BaseSingleInfo, new()
{
    public List<T> m_infoList = new List<T>();

    public T GetInfoByID(int id)
    {
        // Linear search; when ids repeat, the first row wins, and a missing id gives null.
        return m_infoList.Find(info => info.m_id == id);
    }

    public void Parse(MyJson.JsonNode_Array rows)
    {
        foreach (MyJson.IJsonNode row in rows)
        {
            T info = new T();
            foreach (KeyValuePair<string, MyJson.IJsonNode> cell in (MyJson.JsonNode_Object)row)
            {
                FieldInfo field = typeof(T).GetField(cell.Key);
                if (field == null)
                {
                    // A key with no matching field ends the parse, and the rows added before it
                    // stay in the list.
                    throw new FormatException(typeof(T).Name + " has no field " + cell.Key);
                }
                field.SetValue(info, ToValue(cell.Value, field.FieldType));
            }
            m_infoList.Add(info);
        }
    }

    private static object ToValue(MyJson.IJsonNode node, Type type)
    {
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList list = (IList)Activator.CreateInstance(type);
            foreach (MyJson.IJsonNode item in (MyJson.JsonNode_Array)node)
            {
                // Each element goes back through ToValue, so nested lists and maps convert the
                // same way.
                list.Add(ToValue(item, type.GetGenericArguments()[0]));
            }
            return list;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            IDictionary dic = (IDictionary)Activator.CreateInstance(type);
            foreach (KeyValuePair<string, MyJson.IJsonNode> cell in (MyJson.JsonNode_Object)node)
            {
                // The json keys are used as they are, so the map must be keyed by string.
                dic.Add(cell.Key, ToValue(cell.Value, type.GetGenericArguments()[1]));
            }
            return dic;
        }
        if (type.IsEnum)
        {
            // Either the member name or its number works: Attr "WATER" and 2 both give WATER.
            return node is MyJson.JsonNode_ValueString ? Enum.Parse(type, node.AsString()) : Enum.ToObject(type, node.AsInt());
        }
        if (type == typeof(int)) return node.AsInt();
        if (type == typeof(float)) return (float)node.AsDouble();
        if (type == typeof(double)) return node.AsDouble();
        if (type == typeof(bool)) return node.AsBool();
        // Strings, and any type not matched above, take the node's text.
        return node.AsString();
    }
}
