/*
 * Holds the rows of one config table and loads them in three steps. BeginLoadAppend empties the
 * rows and indexes, each LoadFromAssetPath call appends the rows of one Resources text file, and
 * EndLoadAppend runs OnDataLoaded, where a subclass can build indexes with RebuildIndexField. An
 * index is a snapshot of records at the time it is built, so rows added later are not found
 * through it until it is rebuilt.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using FileHelpers;
using UnityEngine;

namespace GFramework
{
    /// <summary>
    /// Rows of T read with FileHelpers from Resources text assets, in file order, with lookups by
    /// an indexed field. The first row with a key wins the index.
    /// </summary>
    public class GConfigDataTable<T> : IConfigDataTable where T : class
    {
        public List<T> records = new List<T>();
        private readonly string name;
        private readonly Dictionary<string, Dictionary<object, T>> indexes = new Dictionary<string, Dictionary<object, T>>();

        public GConfigDataTable(string name)
        {
            this.name = name;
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
            TextAsset textAsset = Resources.Load<TextAsset>(path);
            if (textAsset == null)
            {
                // Rows appended from earlier files stay in records when this throws.
                throw new FileNotFoundException("Config not found in Resources: " + path);
            }
            FileHelperEngine<T> engine = new FileHelperEngine<T>();
            records.AddRange(engine.ReadString(textAsset.text));
        }

        public void EndLoadAppend()
        {
            OnDataLoaded();
        }

        protected virtual void OnDataLoaded()
        {
        }

        protected void RebuildIndexField<TKey>(string fieldName)
        {
            // fieldName must name a public instance field of T; properties are not found.
            FieldInfo field = typeof(T).GetField(fieldName);
            Dictionary<object, T> index = new Dictionary<object, T>();
            foreach (T record in records)
            {
                object key = field.GetValue(record);
                if (!index.ContainsKey(key))
                {
                    index[key] = record;
                }
            }
            indexes[fieldName] = index;
        }

        protected T FindRecordByIndex<TKey>(string fieldName, TKey key)
        {
            Dictionary<object, T> index;
            T record;
            // Keys compare as boxed values, so TKey must match the field's type: an int field
            // holding 5 is not found with the long 5L. An unindexed field or a missing key gives
            // null.
            if (indexes.TryGetValue(fieldName, out index) && index.TryGetValue(key, out record))
            {
                return record;
            }
            return null;
        }
    }
}
