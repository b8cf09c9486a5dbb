using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This class handls a shift schedule for the whole week and all workers in a simulation will use the
    /// object for figuring out when to go home and restart shifts. For analyses purpose we could handle
    /// special shift plans using this class.
    /// </summary>
    [Serializable]
    public class Shift : ISerializable
    {
        /// <summary>
        /// Specify if the events triggered by setting a new shift
        /// </summary>
        public static bool EventEnabled = true;
        /// <summary>
        /// An easy shift contains three normal shifts before a meal break
        /// </summary>
        private const int EasyShiftDivider = 3;
        
        /// <summary>
        /// The shift app. schedule ID can be the same as its main schedule ID
        /// </summary>
        public int ID = -1;

        /// <summary>
        /// Describe the shift schedule style
        /// </summary>
        public ShiftTypeEnum ShiftType;

        /// <summary>
        /// GUID describing the relationship to the shift exception object
        /// </summary>
        public Guid ShiftExceptionGUID = Guid.Empty;

        /// <summary>
        /// The shift schedules which is related to a rolling schedule.
        /// </summary>
        public List<int> ShiftScheduleIDs;

        /// <summary>
        /// Contains the shift schedule times 
        /// Array 7 for each day of the week
        /// Array 12 for the times within each shift schedule
        /// </summary>
        protected List<ShiftTimeInfo>[] ShiftTimes = new List<ShiftTimeInfo>[7];
        private Guid guid = Guid.Empty;
        /// <summary>
        /// The variation in start times for each worker during the mealbreak
        /// </summary>
        public int MealBreakVariation;
        /// <summary>
        /// The variation in end times for each worker in the end of a shift.
        /// </summary>
        public int ShiftEndVariation;        

        private string name = "New shift";
        private int extraWorkerTime;

        #region Constructors
        /// <summary>
        /// Default constructor, no shift time are defined.
        /// </summary>
        public Shift(int id, ShiftTypeEnum shiftType, Guid gd)
        {
            if (id == -1)
                ID = UniqueID.GetID();
            else
            {
                ID = id;
                UniqueID.SetMinID(id);
            }
            if (gd == Guid.Empty)
                guid = Guid.NewGuid();
            else
                guid = gd;

            if (shiftType == ShiftTypeEnum.Easy || shiftType == ShiftTypeEnum.Normal)
                throw new Exception("Use the other constructor for easy shift schedule type!");
            ShiftType = shiftType;
        }
        /// <summary>
        /// Create an easy shift schedule object
        /// </summary>
        /// <param name="utilization">Specify the utilization over a shift</param>
        /// <param name="hoursPerShift">Specify the length of shift in hours</param>
        public Shift(int utilization, double hoursPerShift, int shiftPerWeek)
        {
            ShiftType = ShiftTypeEnum.Normal;
            ID = UniqueID.GetID();
            guid = Guid.NewGuid();
            //calculate the end of a shift 
            double hw = hoursPerShift * shiftPerWeek;
            int et = (int)((168 - hw) * 3600);
            int wt = (int)(hoursPerShift * utilization * 36);
            int bt = (int)(hoursPerShift * (100 - utilization) * 36);
            wt = wt / EasyShiftDivider;
            bt = bt / 2;
            // off time after each shift in seconds
            et = et / shiftPerWeek;
            //creation of easy shift
            ShiftType = ShiftTypeEnum.Easy;
            double nt = 0;
            ShiftTimeInfo sti = null;
            int dayIndex = 0;
            for (int days = 0; days < shiftPerWeek; days++)
            {
                if (ShiftTimes[dayIndex] == null)
                    ShiftTimes[dayIndex] = new List<ShiftTimeInfo>();
                for (int i = 0; i < EasyShiftDivider; i++)
                {
                    if (sti == null || nt > sti.ShiftTimeInSeconds)
                    {
                        //time between next shift time and new propsed
                        sti = new ShiftTimeInfo(nt, ShiftTimeTypeEnum.Start);
                        ShiftTimes[dayIndex].Add(sti);
                    }
                    // small shifts between meal breaks
                    if (bt == 0)
                    {
                        nt = nt + wt * EasyShiftDivider;
                        i = EasyShiftDivider;
                    }
                    else
                        nt = nt + wt;
                    if (CheckTimeWhenCreatingEasyShift(ref nt, ref dayIndex))
                        sti = null;
                    // check if its a mealbreak or not
                    if (bt > 0 && i != (EasyShiftDivider - 1))
                    {
                        sti = new ShiftTimeInfo(nt, ShiftTimeTypeEnum.MealBreak);
                        ShiftTimes[dayIndex].Add(sti);
                        nt = nt + bt;
                        if (CheckTimeWhenCreatingEasyShift(ref nt, ref dayIndex))
                            sti = null;
                    }
                    else
                    {
                        sti = new ShiftTimeInfo(nt, ShiftTimeTypeEnum.ShiftEnd);
                        // end of the week
                        if (et > 0)
                        {
                            ShiftTimes[dayIndex].Add(sti);
                            nt = nt + et;
                        }
                        if (CheckTimeWhenCreatingEasyShift(ref nt, ref dayIndex))
                            sti = null;
                    }
                }
            }
        }
        #endregion
        #region ISerializable Members
        /// <summary>
        /// Implement this method to deserialize data. The method is called 
        /// on deserialization.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The serialization context.</param>        
        protected Shift(SerializationInfo info, StreamingContext context)
        {
            try
            {
                int ver = 0;
                try
                {
                    ver = info.GetInt32("ssVer");
                }
                catch { }
                object o;
                switch (ver)
                {
                    case 0:
                        o = null;
                        try
                        {                            
                            Name = info.GetString("gssName");
                            try
                            {
                                guid = (Guid)info.GetValue("gssGUID", typeof(Guid));
                                if (guid == Guid.Empty)
                                    guid = Guid.NewGuid();
                                this.ShiftExceptionGUID = (Guid)info.GetValue("gssExGUID", typeof(Guid));                                
                            }
                            catch
                            {
                                // easier to solve the converting this way instead of rewriting all the code
                                guid = Guid.NewGuid();
                            }
                            this.ShiftType = (ShiftTypeEnum)info.GetValue("shiftMode", typeof(ShiftTypeEnum));
                            o = info.GetValue("ShiftTimes", typeof(Object));
                            double[,] dt = (double[,])o;
                            o = info.GetValue("TimeTypes", typeof(Object));
                            ShiftTimeTypeEnum[,] tt = (ShiftTimeTypeEnum[,])o;
                            //convert the shift times
                            if (dt != null)
                            {
                                ShiftTimeInfo sti = null;
                                for (int i = 0; i < 7; i++)
                                {
                                    for (int j = 0; j < 12; j++)
                                        if (tt[i, j] != ShiftTimeTypeEnum.Blank)
                                        {
                                            sti = new ShiftTimeInfo(dt[i, j] * 3600, tt[i, j]);
                                            AddTime(i, sti);
                                        }
                                }
                            }
                            ID = info.GetInt32("ssID");
                            UniqueID.SetMinID(ID);
                            this.extraWorkerTime = info.GetInt32("ssExtraWorkerTime");
                            ArrayList al = (ArrayList)info.GetValue("ssRollingShiftIDs", typeof(ArrayList));
                            if (al != null)
                            {
                                ShiftScheduleIDs = new List<int>();
                                for (int i = 0; i < al.Count; i++)
                                    this.ShiftScheduleIDs.Add((int)al[i]);
                            }
                            this.MealBreakVariation = info.GetInt32("ssMBV");
                            this.ShiftEndVariation = info.GetInt32("ssSEV");
                        }
                        catch (Exception)
                        {
                            this.ShiftType = (ShiftTypeEnum)info.GetValue("sSM", typeof(ShiftTypeEnum));
                            o = info.GetValue("sST", typeof(Object));
                            ShiftTimes = (List<ShiftTimeInfo>[])o;
                            this.ID = info.GetInt32("ssID");
                            UniqueID.SetMinID(ID);
                            ShiftExceptionGUID = (Guid)info.GetValue("ssGD", typeof(Guid));
                            ShiftScheduleIDs = (List<int>)info.GetValue("ssRSIDs", typeof(List<int>));
                            UniqueID.SetMinID(ID);
                            guid = Guid.NewGuid();
                        }
                        break;
                    case 1:
                        this.ShiftType = (ShiftTypeEnum)info.GetValue("sSM", typeof(ShiftTypeEnum));
                        o = info.GetValue("sST", typeof(Object));
                        ShiftTimes = (List<ShiftTimeInfo>[])o;
                        this.ID = info.GetInt32("ssID");
                        ShiftExceptionGUID = (Guid)info.GetValue("ssGD", typeof(Guid));
                        ShiftScheduleIDs = (List<int>)info.GetValue("ssRSIDs", typeof(List<int>));
                        UniqueID.SetMinID(ID);
                        this.guid = (Guid)info.GetValue("ssG", typeof(Guid));
                        this.name = info.GetString("ssN");
                        try
                        {
                            this.extraWorkerTime = info.GetInt32("ssEWT");
                            this.MealBreakVariation = info.GetInt32("ssMBV");
                            this.ShiftEndVariation = info.GetInt32("ssSEV");
                        }
                        catch { }
                        break;
                }
            }
            catch
            {
                ShiftType = ShiftTypeEnum.Easy;
            }
        }
        /// <summary>
        /// Implement this method to serialize data. The method is called 
        /// on serialization.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The serialization context.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ssVer", 1);
            info.AddValue("sSM", ShiftType);
            info.AddValue("sST", ShiftTimes);
            info.AddValue("ssID", ID);
            info.AddValue("ssGD", ShiftExceptionGUID);
            info.AddValue("ssRSIDs", ShiftScheduleIDs);
            info.AddValue("ssG", guid);
            info.AddValue("ssN", this.name);
            info.AddValue("ssMBV", this.MealBreakVariation);
            info.AddValue("ssSEV", this.ShiftEndVariation);
            info.AddValue("ssEWT", this.extraWorkerTime);
        }
        #endregion
        #region Setter and getter methods for attributes, includes a guid getter
        /// <summary>
        /// The index 0-6 in the week of a day that may lie before or after it, e.g. -1 gives 6.
        /// </summary>
        private static int WeekDay(int day)
        {
            return ((day % 7) + 7) % 7;
        }

        /// <summary>
        /// Set a new time in the shift 
        /// </summary>
        /// <param name="day">The day in the week (0-6, but could also go above or below)</param>
        /// <param name="index">The index but to add a new one set it to 100</param>
        /// <param name="sti">Shift time info</param>
        public void SetTime(int day,int index,ShiftTimeInfo sti)
        {
            day = WeekDay(day);
            if (ShiftTimes[day] == null)
                ShiftTimes[day] = new List<ShiftTimeInfo>();
            while (ShiftTimes[day].Count < index)
                ShiftTimes[day].Add(new ShiftTimeInfo(0.0,ShiftTimeTypeEnum.Blank));//add a empty time index first
            if (ShiftTimes[day].Count > index)
                ShiftTimes[day][index] = sti;
            else 
                ShiftTimes[day].Add(sti);
        }
        /// <summary>
        /// Append a new time to the shift which is custom made
        /// </summary>
        /// <param name="day">Day in the week (00-06)</param>
        /// <param name="sti">Shift time info</param>
        public void AddTime(int day,ShiftTimeInfo sti)
        {
            day = WeekDay(day);
            if (ShiftTimes[day] == null)
                ShiftTimes[day] = new List<ShiftTimeInfo>();
            //append in the end of the list
            ShiftTimes[day].Add(sti);
            if (sti.TimeType != ShiftTimeTypeEnum.Blank)
            {
                if (ShiftTimes[day].Count % 2 == 1 && sti.TimeType != ShiftTimeTypeEnum.Start)
                    sti.TimeType = ShiftTimeTypeEnum.Start;
                else 
                    if (ShiftTimes[day].Count % 2 == 0 && sti.TimeType == ShiftTimeTypeEnum.Start)
                        sti.TimeType = ShiftTimeTypeEnum.MealBreak;
            }
        }
        /// <summary>
        /// Retrive the shift times for the specified day.
        /// </summary>
        /// <param name="Day">Day in week (0-6)</param>
        /// <param name="Index">Index in the same day</param>
        /// <returns>If no shift time exist then it returns null</returns>
        public ShiftTimeInfo GetTimeInfo(int Day, int Index)
        {
            Day = WeekDay(Day);
            if (ShiftTimes[Day] == null || ShiftTimes[Day].Count <= Index)
                return null;
            return ShiftTimes[Day][Index];
        }
        public int GetTimesDuringDay(int day)
        {
            day = WeekDay(day);
            if (ShiftTimes[day] == null)
                return 0;
            return ShiftTimes[day].Count;
        }
        /// <summary>
        /// Retrive the next time in the shift. Return null if there is no such time.
        /// </summary>
        public ShiftTimeInfo GetNextTime(ref int day, ref int index, out double timeUntilEvent)
        {
            timeUntilEvent = 0;
            double nextTime = ShiftTimes[day%7][index].ShiftTimeInSeconds;
            do
            {
                if (ShiftTimes[day%7] == null || (index + 1) == ShiftTimes[day%7].Count)
                {
                    timeUntilEvent += 86400;//24 hours;
                    day++;
                    index = 0;
                    if (timeUntilEvent > 7 * 86400)
                        return null;
                }
                else
                    index++;
            } while (ShiftTimes[day%7] == null || ShiftTimes[day%7][index].TimeType == ShiftTimeTypeEnum.Blank);
            timeUntilEvent +=  (ShiftTimes[day%7][index].ShiftTimeInSeconds - nextTime);
            return ShiftTimes[day%7][index];
        }
        /// <summary>
        /// Set the GUID for this schedule, this method is only allowed to be used on originals.
        /// </summary>
        /// <param name="guid">The new GUID</param>
        public void SetGuid(Guid guid)
        {
            this.guid = guid;
        }
        /// <summary>
        /// Calculate the extra worker time.
        /// </summary>
        /// <param name="precieding">
        /// True if preciding otherwise false.
        /// Precieding means the extra time is before the work shift
        /// False means the extra time occur before the next work shift
        /// </param>
        /// <param name="day">The day index for the ending time</param>
        public double GetExtraWorkerTime(bool precieding, int day)
        {
            day = WeekDay(day);
            if (precieding)
            {
                day--;
                if (day < 0)
                    day = 6;
            }
            else
            {
                day++;
                if (day > 6)
                    day = 0;
            }
            if (ShiftTimes[day] != null && ShiftTimes[day].Count > 0)
            {
                int index = 0;
                if (precieding)
                    index = ShiftTimes[day].Count - 1;
                ShiftTimeInfo sti = ShiftTimes[day][index];
                if (precieding)
                {
                    if ((sti.ShiftTimeInSeconds + extraWorkerTime) > Clock.DayInSeconds)
                        return ((sti.ShiftTimeInSeconds + this.extraWorkerTime) - (double)Clock.DayInSeconds);
                }
                else if ((sti.ShiftTimeInSeconds - this.extraWorkerTime) < 0)
                    return -(sti.ShiftTimeInSeconds - this.extraWorkerTime);
            }
            return 0;
        }
        /// <summary>
        /// Verify if there is any error within the shift schedule
        /// </summary>
        /// <param name="message">A message to show about the error. Empty if everything went allright.</param>
        /// <returns>False if there is a error otherwise true</returns>
        public bool Verify(out string message)
        {
            int i, j;
            double prev = -1, nt = 0;
            bool isBlank = false;
            int vals = 0;
            message = "";
            if (ShiftType == ShiftTypeEnum.Rolling)
            {
                if (ShiftScheduleIDs == null || ShiftScheduleIDs.Count == 0)
                {
                    message = message + string.Format("Shift schedule {0} doesn't contain any rolling shift schedules!", Name);
                    return false;
                }
            }
            else
            {
                ShiftTimeInfo sti = null;
                for (j =0;j < 7;j++)
                {
                    prev = -1;
                    isBlank = false;
                    nt = 0;
                    if (ShiftTimes[j] != null)
                    {
                        for (i =0;i < ShiftTimes[j].Count;i++)
                        {
                            sti = (ShiftTimeInfo)ShiftTimes[j][i];
                            if (sti.TimeType == ShiftTimeTypeEnum.Blank)
                            {
                                if (i % 2 == 1 && !isBlank)
                                {
                                    message = message + string.Format("A blank stop time cannot exist when start time is not blank. Error in day {0} at time {1}", j + 1, i + 1);
                                    return false;
                                }
                                isBlank = true;
                                continue;
                            }
                            else
                            {
                                if (i % 2 == 1)
                                {
                                    if (isBlank)
                                        if (prev == -1)
                                        {
                                            ShiftTimes[j][i - 1].TimeType = ShiftTimeTypeEnum.Start;
                                            prev = 0;
                                            vals++;
                                        }
                                        else
                                        {
                                            message = message + string.Format("Stop time at day {0}, index {1} cannot have a undefined start time", j + 1, i + 1);
                                            return false;
                                        }
                                }
                                vals++;
                                if (prev == -1)
                                {
                                    if (ShiftTimes[j][i].ShiftTimeInSeconds == (double)Clock.DayInSeconds)
                                        ShiftTimes[j][i].ShiftTimeInSeconds = 0;
                                    prev = ShiftTimes[j][i].ShiftTimeInSeconds;
                                }
                                else
                                {
                                    if (nt == (double)Clock.DayInSeconds)
                                    {
                                        if (i > 1 && ShiftTimes[j][i - 2].ShiftTimeInSeconds == 0)
                                        {
                                            ShiftTimes[j].RemoveAt(i - 1);
                                            ShiftTimes[j].RemoveAt(i - 1);
                                            i = i - 2;
                                            nt = 0;
                                        }
                                    }
                                    else
                                        if (ShiftTimes[j][i].ShiftTimeInSeconds == 0)
                                            ShiftTimes[j][i].ShiftTimeInSeconds = Clock.DayInSeconds;
                                    prev = ShiftTimes[j][i].ShiftTimeInSeconds;
                                }
                                if (i > 0 && nt == prev && message == "")
                                {
                                    ShiftTimes[j].RemoveAt(i);
                                    ShiftTimes[j].RemoveAt(i - 1);
                                    i = i - 2;
                                    nt = 0;
                                }
                                else
                                    if (nt <= prev)
                                        nt = prev;
                                    else
                                    {
                                        string p1, p2;
                                        p1 = string.Format("{0:00}:{1:00}",Math.Floor(nt/3600),(nt%3600)/60);
                                        p2 = string.Format("{0:00}:{1:00}",Math.Floor(prev/3600),(prev%3600)/60);
                                        message = message + string.Format("Time at day {0}, index {1}-{2} must be greater than the preceding time {3}", j + 1, i + 1,p1,p2);
                                        return false;
                                    }
                                isBlank = false;
                            }
                        }
                    }
                }//for j
                if (vals < 2 && vals != 0)
                {
                    message += string.Format("At least two valid times (not blank) must exist in shift schedule");
                    return false;
                }
            }
            if (message != "")
                return false;
            return true;
        }
        /// <summary>
        /// Delete a time in the shift.
        /// </summary>
        /// <param name="day">Day index to delete in</param>
        /// <param name="index">Time index to remove in that day</param>
        public void DeleteTime(int day, int index)
        {
            if (ShiftTimes[day] != null)
                if (ShiftTimes[day].Count > index)
                {
                    ShiftTimes[day][index].ShiftTimeInSeconds = 0;
                    ShiftTimes[day][index].TimeType = ShiftTimeTypeEnum.Blank;
                }
        }
        public void Normalize()
        {
            for (int i = 0; i < ShiftTimes.Length; i++)
                if (ShiftTimes[i] != null)
                    for (int j = 0; j < ShiftTimes[i].Count;j++)
                        if (ShiftTimes[i][j] == null)
                            ShiftTimes[i].RemoveAt(j--);
        }
        /// <summary>
        /// When creating easy shift schedules its neccessary to add the end of shift rules etc. E.g. adding the shift ends
        /// </summary>
        private bool CheckTimeWhenCreatingEasyShift(ref double nextTime, ref int dayIndex)
        {
            if (nextTime >= Clock.DayInSeconds)
            {
                if (ShiftTimes[dayIndex][ShiftTimes[dayIndex].Count-1].TimeType == ShiftTimeTypeEnum.Start)//last time that day was a start then put in shift end time too
                {
                    ShiftTimeInfo sti = new ShiftTimeInfo(Clock.DayInSeconds,ShiftTimeTypeEnum.ShiftEnd);
                    ShiftTimes[dayIndex].Add(sti);
                    if (dayIndex < 6)
                    {
                        ShiftTimes[++dayIndex] = new List<ShiftTimeInfo>();
                        sti = new ShiftTimeInfo(0,ShiftTimeTypeEnum.Start);
                        ShiftTimes[dayIndex].Add(sti);
                    }
                }
                else if (dayIndex < 6)
                {
                    ShiftTimes[++dayIndex] = new List<ShiftTimeInfo>();
                }
                nextTime -= Clock.DayInSeconds;
                while (nextTime >= Clock.DayInSeconds)
                {
                    if (dayIndex < 6)
                        ShiftTimes[++dayIndex] = new List<ShiftTimeInfo>();
                    nextTime -= Clock.DayInSeconds;
                }
                return true;
            }
            return false;
        }
        #endregion
        #region Properties
        public Guid GUID
        {
            get { return guid; }
        }
        /// <summary>
        /// Name of the shift schedule
        /// </summary>
        public string Name
        {
            get { return name; }
            set 
            {
                if (Helper.CheckString(value))
                    name = value;
                else
                    throw new Exception("Shift schedule name is invalid!");
            }
        }
        /// <summary>
        /// Specify the amount of extra time a worker will wait before going home or before hand
        /// </summary>
        public int ExtraWorkerTime
        {
            get { return extraWorkerTime; }
            set 
            {
                if (value < 0)
                    throw new Exception("Extra worker time must be 0 or above!");
                extraWorkerTime = value; 
            }
        }
        /// <summary>
        /// The amount of work hours available with this shift schedule
        /// </summary>
        public double TotalWorkTime
        {
            get
            {
                double nt = 0,tValue=0;
                ShiftTimeInfo sti = null;
                for (int i = 0; i < ShiftTimes.Length; i++)
                {
                    if (ShiftTimes[i] != null)
                        for (int j = 0; j < ShiftTimes[i].Count; j++)
                        {
                            sti = ShiftTimes[i][j];
                            switch (sti.TimeType)
                            {
                                case ShiftTimeTypeEnum.Start:
                                    nt = sti.ShiftTimeInSeconds;
                                    break;
                                case ShiftTimeTypeEnum.ShiftEnd:
                                case ShiftTimeTypeEnum.MealBreak:
                                    tValue += sti.ShiftTimeInSeconds - nt;
                                    break;
                            }
                        }
                }
                return tValue;
            }
        }
        #endregion
    }
}
