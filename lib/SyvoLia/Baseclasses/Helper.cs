using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Small helpers shared by the model classes.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// A name is valid when it holds something besides white space.
        /// </summary>
        public static bool CheckString(string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// Maps an integer ID of older data to a Guid; the same ID always gives the same Guid.
        /// </summary>
        public static Guid CreateGuidFromID(int id)
        {
            return new Guid(id, 0, 0, new byte[8]);
        }

        /// <summary>
        /// The area numbers as a comma-separated list.
        /// </summary>
        public static string BuildAreaString(List<int> areas)
        {
            return string.Join(", ", areas);
        }
    }
}
