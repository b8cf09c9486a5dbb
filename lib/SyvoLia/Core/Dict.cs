using System;
using System.Data.OleDb;

namespace SyvoLia.Core
{
    /// <summary>
    /// Members take implicit consecutive values from zero, starting with All, so inserting or
    /// reordering members renumbers every later member, including any value stored or cast as a
    /// number.
    /// </summary>
    public enum DataEnum
    {
        All,
        Vehicle,
        ActivityCycle,
        FaceProfile,
        RockProfile,
        Shift,
        ShiftException,
        Material,
        OperatorCost,
        DrillPattern,
        Minerals,
        LightVehicleDisturbance,
        Attribute,
        ActivityPrecheckConfiguration
    }

    #region IDataStorage
    /// <summary>
    /// Most operations report failure by returning false and filling an out error string.
    /// </summary>
    public interface IDataStorage
    {
        HistoryList GetHistory(bool InOnly);

        bool OpenData(History hist, StepDelegate stepCallback, out string error);

        bool SaveData(History hist, StepDelegate stepCallback, bool SaveOutput, bool preserveDates, out string error);

        /// <summary>
        /// Unlike OpenData and SaveData, this receives a transaction from the caller, and the
        /// DataEnum value selects what is saved.
        /// </summary>
        bool SaveGlobal(DataEnum what, out string error, System.Data.Common.DbTransaction tran);
        void ClearAll();

        bool Start(DateTime startSimDate, DateTime endSimulationDate, StepDelegate stepCallback, SimulationFinishedDelegate callback, bool startDirectly, Guid simulationID, out string Error);
        bool Start();

        bool Stop(bool abort);

        /// <summary>
        /// GetStructure, GetValue and SetValue each address their target by a CommonInfo list plus
        /// an index into it.
        /// </summary>
        Core.CommonInfoList GetStructure(System.Collections.Generic.List<Core.CommonInfo> lst, int atIndex, ReportType reportType);
        Object GetValue(System.Collections.Generic.List<Core.CommonInfo> lst, int atIndex);
        void SetValue(System.Collections.Generic.List<Core.CommonInfo> lst, int atIndex, Object Value);

        string GUID { get; }
    }
    #endregion
}
