/*
 * Progress-reporting contract; ProgressType tells whether reports are incremental steps or an
 * absolute percentage.
 */
using System;

namespace SyvoLia.Core
{
    public enum ProgressTypeEnum
    {
        Steps, // incremental
        Percentage // absolute
    }

    public interface IProgress
    {
        ProgressTypeEnum ProgressType { get; set; }
        int TotalSteps { get; set; }
        void ReportProgress(int step, string message);
        void PercentageComplete(int amount);
    }
}
