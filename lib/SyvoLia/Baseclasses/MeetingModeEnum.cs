/*
 * Rules for vehicles meeting: anywhere, only at intersections, one vehicle only, or not at all.
 */
namespace SyvoLia.Baseclasses {
    public enum MeetingModeEnum {
        AllowMeetings,
        MeetingsOnlyAtIntersections,
        OnlyOneVehicle,
        DontAllowMeetings
    }
}
