/*
 * Units a value is expressed in: as set, per meter, per cubic meter, or tons per hour.
 */
namespace SyvoLia.Baseclasses {
    public enum ValueBasisEnum {
        AsSet = 0, // Amount
        PerMeter = 1, // Amount, distance
        PerCubicMeter = 2, // Density, opentimepercmaterial
        TonPerHour = 3
    }
}
