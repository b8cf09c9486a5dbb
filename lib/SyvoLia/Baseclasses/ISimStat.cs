/*
 * Statistics are addressed by a CommonInfo path and an index, used to read or write a value or to
 * list the structure for a report type.
 */
using System.Collections.Generic;
using SyvoLia.Core;
namespace SyvoLia.Baseclasses {
    public interface ISimStat {
        object GetValue(List<CommonInfo> treeInfo, int atIndex);
        CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType);
        void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value);
    }
}
