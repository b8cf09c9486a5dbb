using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Describes one item in a exception description. 
    /// </summary>
    [Serializable]
    public class ShiftExceptionItem
    {
        /// <summary>
        /// Specify the type used in this item
        /// </summary>
        public enum ExceptionTypeEnum
        {
            Free = 0,
            OtherSchedule
        }


        public ExceptionTypeEnum Type;                
        /// <summary>
        /// The shift schedule id, -1 if not defined or type isn't correct.
        /// </summary>
        public int ShiftScheduleID = -1;
        /// <summary>
        /// The shift schedule in use
        /// </summary>
        [NonSerialized]
        public Shift Shift;
        /// <summary>
        /// The start date of the exceptions
        /// </summary>
        private DateTime m_StartDate = System.DateTime.Now.Date;
        /// <summary>
        /// The end date of the shift
        /// </summary>
        private DateTime m_EndDate = System.DateTime.Now.Date.AddDays(1);
        public ShiftExceptionItem()
        {
        }
        /// <summary>
        /// Calculate the time until the shift exceptions start
        /// </summary>
        public double TimeUntilException(DateTime currentDate)
        {
            if (this.m_StartDate < currentDate)
                return 0;
            return (m_StartDate - currentDate).TotalSeconds;
        }
        /// <summary>
        /// Calculate the time until the shift exceptions is finished
        /// </summary>
        public double TimeUntilExceptionFinish(DateTime currentDate)
        {
            return (m_EndDate - currentDate).TotalSeconds;
        }
        /// <summary>
        /// Specify the start and end date, note the start date must have a the same start of day time 00:00:00 and 
        /// the stop date must have a the same end of day time of 23:59:59.99!
        /// </summary>
        /// <param name="start">The start date</param>
        /// <param name="end">The end date, the stop must be after the start date </param>
        public void SetDates(DateTime start, DateTime end)
        {
            if (end <= start)
                throw new Exception("Start date must be before the end date for the shift exception!");
            m_EndDate = end;
            m_StartDate = start;
        }
        public DateTime StartDate
        {
            get { return this.m_StartDate; }            
        }
        public DateTime EndDate
        {
            get { return this.m_EndDate; }            
        }
        /// <summary>
        /// Calculate the time since a specified date before this exceptions start
        /// </summary>
        /// <param name="dt">The date to calculate the time from</param>
        /// <returns>Time in seconds before the start</returns>
        public double GetStartTimeFromDate(DateTime dt)
        {
            TimeSpan ts = this.StartDate - dt;
            return ts.TotalSeconds;
        }
    }
}
