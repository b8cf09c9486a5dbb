/*
 * Callback that receives a shift time point such as start, meal break or shift end.
 */
namespace SyvoLia.Baseclasses {
    public delegate void ShiftCallbackDelegate(ShiftTimeTypeEnum TimeType);
}
