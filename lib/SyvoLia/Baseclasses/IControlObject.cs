/*
 * Contract for named controller objects, identified both by a Guid and by a database integer;
 * LoadAmount is the only controller type defined.
 */
using System;
namespace SyvoLia.Baseclasses {
    public enum ControllerObjectTypeEnum { LoadAmount }
    public interface IControlObject {
        ControllerObjectTypeEnum ControllerObjectType { get; }
        string Name { get; set; }
        Guid GUID { get; }
        int DBID { get; set; }
    }
}
