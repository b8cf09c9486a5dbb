/*
 * Lets an object expose and replace its loading-and-transport Activity.
 */
namespace SyvoLia.Baseclasses {
    public interface ILTobject {
		SyvoLia.Baseclasses.Activity LoadingAndTransportActivity { get; set;}
	}
}
