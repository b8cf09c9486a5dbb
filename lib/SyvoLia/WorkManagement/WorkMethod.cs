/*
 * Pairs a numeric method ID with a display name; both are set once in the constructor and never
 * change afterwards.
 */
namespace SyvoLia.WorkManagement
{
    /// <summary>
    /// Represents a method making work to happen (for example digging method)
    /// </summary>
    public class WorkMethod
    {
        public WorkMethod(int methodID, string name)
        {
            MethodID = methodID;
            Name = name;
        }

        public int MethodID
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }
    }
}
