using System;
using System.Collections.Generic;

namespace MOD_Telvevik.Tool
{
    internal static class expand
    {
        /// <summary>
        /// Adds each name with the codes 1, 2, 3... in order.
        /// </summary>
        public static void Addlist(List<Tuple<string, int>> list, params string[] names)
        {
            for (int i = 0; i < names.Length; i++)
            {
                list.Add(Tuple.Create(names[i], i + 1));
            }
        }
    }
}
