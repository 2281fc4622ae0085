/*
 * Loading follows a fixed order. BeginLoadAppend clears the records and indexes. LoadFromString or
 * LoadFromAssetPath then appends parsed records, and EndLoadAppend calls the OnDataLoaded hook
 * that subclasses override. An index maps each value of a public field to its records in load
 * order. It is built on first lookup and cleared only by BeginLoadAppend, so records appended
 * after an index is built are missing from it until RebuildIndexField runs again.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using FileHelpers;
using Evvezo.MagicPad;

/// <summary>
/// A config table of records read by FileHelpers with the record class's attributes, with indexes
/// by field; an index not built yet is built on its first use.
/// </summary>
public class GConfigDataTable<T> : IConfigDataTable where T : class
{
    string name;

    public List<T> records = new List<T>();

    Dictionary<string, Dictionary<object, List<T>>> indexes = new Dictionary<string, Dictionary<object, List<T>>>();

    public GConfigDataTable(string name)
    {
        this.name = name;
    }

    public int count
    {
        get
        {
            return records.Count;
        }
    }

    public string GetName()
    {
        return name;
    }

    public void BeginLoadAppend()
    {
        records.Clear();
        indexes.Clear();
    }

    public void LoadFromAssetPath(string path)
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        LoadFromString(asset.text);
    }

    public void LoadFromString(string data)
    {
        FileHelperEngine<T> engine = new FileHelperEngine<T>();
        // FileHelperEngine parses by T's attributes, such as the delimiter and the header and
        // comment skipping.
        records.AddRange(engine.ReadString(data));
    }

    public void EndLoadAppend()
    {
        OnDataLoaded();
    }

    protected virtual void OnDataLoaded()
    {
    }

    public void RebuildIndexField<TKey>(string field)
    {
        // GetField without binding flags finds only public fields, matched by exact name.
        FieldInfo info = typeof(T).GetField(field);
        Dictionary<object, List<T>> index = new Dictionary<object, List<T>>();
        foreach (T record in records)
        {
            // The unboxing cast throws if the field's type is not exactly TKey. Keys are compared
            // as boxed objects, so an int 5 and a long 5 are different keys.
            object key = (TKey)info.GetValue(record);
            if (!index.ContainsKey(key))
            {
                index[key] = new List<T>();
            }
            index[key].Add(record);
        }
        indexes[field] = index;
    }

    public List<T> FindRecordsByIndex<TKey>(string field, TKey key)
    {
        if (!indexes.ContainsKey(field))
        {
            RebuildIndexField<TKey>(field);
        }
        List<T> found;
        if (indexes[field].TryGetValue(key, out found))
        {
            // Returns a copy, so callers can change the list without altering the index. Returns
            // null when no record has the key.
            return new List<T>(found);
        }
        return null;
    }

    public T FindRecordByIndex<TKey>(string field, TKey key)
    {
        List<T> found = FindRecordsByIndex(field, key);
        // Gives the first loaded record with the key, or null.
        return found == null ? null : found[0];
    }
}
