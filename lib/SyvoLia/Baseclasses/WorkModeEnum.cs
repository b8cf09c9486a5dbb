/*
 * Work selection orders with fixed values 0 to 5; NotDefined is 5, not zero.
 */
namespace SyvoLia.Baseclasses {
    public enum WorkModeEnum {
        HighPrio = 0,
        Closest = 1,
        UserPrio = 2,
        Longest = 3,
        HighPrio2 = 4,
        NotDefined = 5,
    }
}
