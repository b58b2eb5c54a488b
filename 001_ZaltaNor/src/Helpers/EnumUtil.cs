using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaltaNor.Helpers
{
    public static class EnumUtil
    {
        /// <summary>
        /// The members of the enum T in declaration order.
        /// </summary>
        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
