/*
 * Gathers loading statistics in static state and writes them as tab-separated text. Callers set
 * LoadStartTime and then LoadStopTime to record one load time, and set DistanceToLoadSpot and then
 * DistanceFromLoadSpot to record one travel distance; each recording setter resets its starting
 * value to 0. WriteFile picks columns by Option, turns distances into seconds with Speed, and
 * clears the collected data after a successful write. The Approximate methods map a number in
 * [0,1), such as Random.NextDouble gives, to a modelled time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SyvoLia.Baseclasses
{
    public class MineAreaTimes
    {
        public static bool Enabled = true;
        public static PrintingOption Option = PrintingOption.LoadingTime;
        /// <summary>
        /// 30 divided by 3.6, about 8.33; distances divided by it give the values written as
        /// seconds.
        /// </summary>
        public static double Speed = 30.0 / 3.6;
        public static double Capacity = 28000;
        public static double DistanceToLoadSpot = 0;
        public static double LoadStartTime = 0;

        /// <summary>
        /// Static lists that grow until ClearStatistics or a successful WriteFile empties them.
        /// </summary>
        private static List<double> travelDistances = new List<double>();
        private static List<double> loadTimes = new List<double>();

        public enum PrintingOption { TimeAndDistance, LoadingTime, TravelDistance }

        public static void ClearStatistics()
        {
            travelDistances.Clear();
            loadTimes.Clear();
        }

        /// <summary>
        /// The writer is created before the try, so a failure to open the file propagates instead
        /// of returning false. Any failure while writing closes the file, returns false and keeps
        /// the statistics.
        /// </summary>
        public static bool WriteFile(string path)
        {
            StreamWriter SW = new StreamWriter(path);

            try
            {
                switch (Option)
                {
                    case PrintingOption.LoadingTime:
                        SW.WriteLine(string.Format("{0}\t{1}", "Load times (s)", "Average time (s)"));

                        // The first data row carries the first load time and the average of all;
                        // later rows only the times, e.g. 150 and 170 give 150 tab 160, then 170.
                        if (loadTimes.Count > 0)
                        {
                            double avgTime = loadTimes.Average();
                            SW.WriteLine(string.Format("{0}\t{1}", loadTimes[0], avgTime));
                            for (int i = 1; i < loadTimes.Count; i++)
                            {
                                SW.WriteLine(string.Format("{0}", loadTimes[i]));
                            }
                        }
                        SW.WriteLine();

                        break;
                    case PrintingOption.TravelDistance:
                        SW.WriteLine(string.Format("{0}\t{1}", "Travel times (s)", "Approximated travel times (s)"));
                        // The second column is a fresh random sample, not derived from the
                        // recorded distance.
                        Random r = new Random();
                        for (int i = 0; i < travelDistances.Count; i++)
                        {
                            SW.WriteLine(string.Format("{0}\t{1}", travelDistances[i]/Speed, ApproximateTravelLoader(r.NextDouble()) / Speed));
                        }
                        SW.WriteLine();

                        break;
                    case PrintingOption.TimeAndDistance:
                        SW.WriteLine(string.Format("{0}\t{1}", "Travel times (s)", "Load times (s)"));

                        // Pairs entry i of both lists; fewer load times than distances makes the
                        // index throw and the write fail.
                        for (int i = 0; i < travelDistances.Count; i++)
                        {
                            double travelTime = travelDistances[i] / Speed;
                            SW.WriteLine(string.Format("{0}\t{1}", travelTime, loadTimes[i]));
                        }
                        SW.WriteLine();

                        break;
                }

                ClearStatistics();
                SW.Close();
                return true;
            }
            catch (Exception)
            {
                SW.Close();
                return false;
            }

        }

        /// <summary>
        /// Write-only: each set records DistanceToLoadSpot plus the value and resets
        /// DistanceToLoadSpot to 0.
        /// </summary>
        public static double DistanceFromLoadSpot
        {
            set
            {
                travelDistances.Add(DistanceToLoadSpot + value);
                DistanceToLoadSpot = 0;
            }
        }

        /// <summary>
        /// Each set records the value minus LoadStartTime and resets LoadStartTime to 0, so a stop
        /// without a fresh start measures from 0.
        /// </summary>
        public static double LoadStopTime
        {
            set
            {
                loadTimes.Add(value - LoadStartTime);
                LoadStartTime = 0;
            }
        }

        /// <summary>
        /// Piecewise linear in random with breaks at 2/3 and 0.95: the added terms telescope so the
        /// slope is restOfLoadCurve below 2/3, restOfLoadUnloadDifferenceCurve up to 0.95 and
        /// restOfUnloadCurve after it. With the default Speed, loadTime is 6.3 and random 0 gives
        /// about 36.99.
        /// </summary>
        public static double ApproximateTravelTimeTruck(double random)
        {
            double mean = 334.5 / Speed;
            double loadTime = 52.5 / Speed;
            double meanLoad = 2.0 / 3;
            double differenceMeanLoad = 5;
            double maxDifferenceLoad = 1.0 / 3;
            double differenceLoadUnloadDifference = 7;
            double loadUnloadUpper = 0.05;
            double unloadUpper = 0.95;

            double restOfLoadCurve = loadTime / (meanLoad / differenceMeanLoad);
            double travelTimeLoad = mean - loadTime / 2 + random * restOfLoadCurve;
            double loadUnloadDifference = 0;
            double restOfLoadUnloadDifferenceCurve = loadTime / (maxDifferenceLoad / differenceLoadUnloadDifference);
            if (random >= meanLoad)
                loadUnloadDifference = (random - meanLoad) * (restOfLoadUnloadDifferenceCurve - restOfLoadCurve);

            double unloadTime = 0;
            double restOfUnloadCurve = -loadTime / loadUnloadUpper;
            if (random >= unloadUpper)
                unloadTime = (random - unloadUpper) * (restOfUnloadCurve - restOfLoadUnloadDifferenceCurve);

            return travelTimeLoad + loadUnloadDifference + unloadTime;
        }

        /// <summary>
        /// Linear from 145 to 178 plus (3r - 1.5)^2, which is 0 at r = 0.5 and 2.25 at the ends; r
        /// = 0.5 gives 161.5 and r = 1 gives 180.25.
        /// </summary>
        public static double ApproximateLoadTime(double random)
        {
            double lowBound = 145;
            double topMeanMult = 178;
            double loadTime = lowBound + random * (topMeanMult - lowBound);
            double upper = Math.Pow((random * 3 - 1.5), 2);
            return loadTime + upper;
        }

        /// <summary>
        /// Linear from 450 to 800 plus (4r)^4, so the top end rises steeply: r = 0.5 gives 641 and
        /// r = 1 gives 1056. WriteFile divides the result by Speed.
        /// </summary>
        public static double ApproximateTravelLoader(double random)
        {
            double lowerBound = 450;
            double topMean = 800;
            double travelTime = lowerBound + random * (topMean - lowerBound);
            double upper = Math.Pow((random * 4), 4);
            return travelTime + upper;
        }
    }
}
