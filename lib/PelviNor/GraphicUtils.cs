using SyvoLia.Graphics.Base;

namespace PelviNor
{
    /// <summary>
    /// used for mine design
    /// </summary>
    public static class Constants
    {
        public const int GraphObjectsPerTask = 10000;

        /// <summary>
        /// if two segments are closer than this distance, they will be treated as one
        /// </summary>
        public const double MinimumDistanceForSegment = 0.1;

        /// <summary>
        /// used to display the progress update
        /// </summary>
        /// <param name="totalCountToProcess"></param>
        /// <returns></returns>
        public static int GetProgressIntervalUpdate(int totalCountToProcess)
        {
            int interval = 1;
            if(totalCountToProcess >= 300)
            {
                interval = 100;
                if(totalCountToProcess >= 2000)
                {
                    interval = 200;
                }
            }

            return interval;
        }
    }

    public class Params
    {
        public int vertexStart;
        public int vertexCount;
        public int edgeStart;
        public int edgeCount;
    }

}
