using System.Linq;

namespace SyvoLia.Core
{
    public enum ReportType
    {
        /// <summary> Optimize the whole plan </summary>
        CompleteOptimization,
        /// <summary> Optimize from current time </summary>
        CurrentOptimization,
        /// <summary> A table report </summary>
        Table,
        /// <summary> A list report </summary>
        List
    }
}
