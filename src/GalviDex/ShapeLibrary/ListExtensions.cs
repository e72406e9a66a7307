using System.Collections.Generic;

namespace GalviDex.ShapeLibrary
{
    public static class ListExtensions
    {
        /// <summary>
        /// Appends the items and returns the same list, so that calls can be chained.
        /// </summary>
        public static List<T> AddList<T>(this List<T> list, IEnumerable<T> items)
        {
            list.AddRange(items);
            return list;
        }
    }
}
