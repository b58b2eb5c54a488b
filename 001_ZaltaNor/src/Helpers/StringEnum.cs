using System;
using System.Linq;
using ZaltaNor.Attributes;

namespace ZaltaNor.Helpers
{
    public static class StringEnum
    {
        /// <summary>
        /// The text of the member's StringValue attribute with the given Order, or null when it has
        /// none.
        /// </summary>
        public static string GetStringValue(this Enum value, int order = 0)
        {
            var field = value.GetType().GetField(value.ToString());
            return field.GetCustomAttributes(typeof(StringValue), false)
                .Cast<StringValue>()
                .Where(x => x.Order == order)
                .Select(x => x.Value)
                .FirstOrDefault();
        }
    }
}
