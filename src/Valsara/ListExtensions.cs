using System.Collections.Generic;

namespace Valsara
{
    public static class ListExtensions
    {
        /// <summary>
        /// A random element, or default (0 for ints) when the list is empty.
        /// </summary>
        public static T RandomAt<T>(this List<T> list)
        {
            if (list.Count == 0)
            {
                return default;
            }
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
