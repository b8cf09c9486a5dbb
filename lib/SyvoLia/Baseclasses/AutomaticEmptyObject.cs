using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// An entry of the automatic empty list of a special pass location.
    /// </summary>
    [Serializable]
    public class AutomaticEmptyObject
    {
    }
}
