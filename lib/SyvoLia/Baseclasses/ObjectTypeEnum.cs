/*
 * Role in a dependency link: master, slave, or both.
 */
namespace SyvoLia.Baseclasses {
    public enum ObjectTypeEnum {
        Master,
        Slave,
        Both
    }
}
