/*
 * Rules for vehicles meeting: anywhere, only at intersections, or one vehicle only.
 */
namespace SyvoLia.Baseclasses {
    public enum MeetingModeEnum {
        AllowMeetings,
        MeetingsOnlyAtIntersections,
        OnlyOneVehicle
    }
}
