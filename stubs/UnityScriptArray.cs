// Small working replacement for UnityScript.Lang.Array (UnityScript's growable array), written from
// ObjectGen's calls: Push, Clear, Sort, length and ToBuiltin.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> items = new List<object>();

        public int length => items.Count;
        public void Push(object item) => items.Add(item);
        public void Clear() => items.Clear();
        public void Sort() => items.Sort(Comparer<object>.Default);

        /// <summary>A typed copy, such as int[] for typeof(int).</summary>
        public System.Array ToBuiltin(Type type)
        {
            var result = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) result.SetValue(Convert.ChangeType(items[i], type), i);
            return result;
        }
    }
}
