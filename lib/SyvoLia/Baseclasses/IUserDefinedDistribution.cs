/*
 * Custom distribution identified by Guid; NextValue turns a distribution value plus parameters,
 * captioned by ValueCaptions, into the next value.
 */
using System;
namespace SyvoLia.Baseclasses {
    public interface IUserDefinedDistribution {
        Guid ID { get; }
        string Name { get; }
        int NumberOfValues { get; }
        string[] ValueCaptions { get; }
        double NextValue(double distributionValue, params double[] values);
    }
}
