/*
 * Keeps a static registry of user-defined distributions that can be looked up by ID. It also
 * supplies one distribution that turns a random number and a speed into a travel time. NextValue
 * passes its first extra value as the speed to ApproximateTravelTime.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public static class UserDefinedDistributionManager
    {
        public static List<IUserDefinedDistribution> UserDefinedDistributions=new List<IUserDefinedDistribution>();
        public static void AddDistribution(IUserDefinedDistribution distr)
        {
            UserDefinedDistributions.Add(distr);
        }
        public static IUserDefinedDistribution GetDistribution(Guid id)
        {
            // Find returns the first registered entry with a matching ID, so the earliest of any
            // duplicates wins; it returns null when nothing matches.
            IUserDefinedDistribution d=UserDefinedDistributions.Find(u=>u.ID.Equals(id));
            return d;
        }
    }
    public class BlockExtraTimeDistribution : IUserDefinedDistribution
    {
        Guid id = new Guid("76CB1E78-2C67-4cb9-89AD-3C9FD9D4A15B");
        public Guid ID
        {
            get { return id; }
        }
        public BlockExtraTimeDistribution()
        {

        }

        public string Name
        {
            get { return "Block26 extra time"; }
        }

        public int NumberOfValues
        {
            get { return 1; }
        }

        public string[] ValueCaptions
        {
            get { return new string[] { "Speed" }; }
        }

        public double ApproximateTravelTime(double random, double speed)
        {
            double blockTime = 334.5 / speed;
            double sectionTime = 52.5 / speed;
            double firstShare = 2d / 3d;
            int firstCount = 5;
            double secondShare = 1d / 3d;
            int secondCount = 7;
            double tailShare = 0.05;
            double tailStart = 0.95;
            double firstSlope = sectionTime / (firstShare / firstCount);
            // The curve is piecewise linear in random. With speed 1 and random 0, the result is
            // 334.5 - 26.25 = 308.25, rising at 7.5 times sectionTime per unit.
            double time = blockTime - sectionTime / 2d + random * firstSlope;
            double secondTime = 0d;
            double secondSlope = sectionTime / (secondShare / secondCount);
            // Past random 2/3, the slope switches to secondSlope (21 times sectionTime). Adding
            // the slope difference only beyond the break keeps the curve continuous.
            if (random >= firstShare)
                secondTime = (random - firstShare) * (secondSlope - firstSlope);
            double tailTime = 0d;
            double tailSlope = -sectionTime / tailShare;
            // Beyond 0.95, tailSlope is negative, so the time falls over the last 5% of random
            // values.
            if (random >= tailStart)
                tailTime = (random - tailStart) * (tailSlope - secondSlope);
            return time + secondTime + tailTime;
        }

        #region IUserDefinedDistribution Members


        public double NextValue(double distributionValue, params double[] values)
        {
            
            // The values array must hold at least one element, and its first element is used as
            // the speed.
            return ApproximateTravelTime(distributionValue, values[0]);
            
        }

        #endregion
    }
}
