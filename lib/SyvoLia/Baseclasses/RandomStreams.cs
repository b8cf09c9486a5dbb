/*
 * Draws seeded pseudo-random numbers and turns them into samples from common distributions.
 * RandomStream mixes two generators: a multiplicative one (MGen, modulus 2^26) fills a 128-entry
 * table, and a decimal linear congruential sequence on LSeed picks which entry to return and
 * refill. Static fields hold one table and one pair of seeds for all streams whose normalized
 * seeds equal the defaults: the first such stream builds them, and later ones copy them.
 * Distribution builds normal, uniform, exponential, lognormal and triangular samples on Uniform(),
 * while Lognormal2 uses its own Troschuetz generator.
 */
using System;
using Troschuetz.Random;
using Troschuetz.Random.Generators;
using Troschuetz.Random.Distributions.Continuous;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class RandomStream
    {
        /// <summary>
        /// RandomStream constructor.
        /// </summary>        
        protected RandomStream(long MGSeed, long LCGSeed)
        {
            InitializeSeed(MGSeed, LCGSeed);
        }

        /// <summary>
        /// Returns the next uniform random number between 0.0 and 1.0.
        /// </summary>
        protected double Uniform()
        {

            long k1, k2;
            const long b = 5821;
            const long c = 3141;

            // MIXING
            k1 = LSeed % 10000;
            k2 = LSeed / 10000;

            // This is (LSeed * 31415821 + 1) mod 10^8, worked out from four-digit halves; 31415821
            // is c*10000+b, and the k2*c*10^8 term drops out mod 10^8. Example: LSeed=1 gives
            // 31415822, so the index is 31415822 % 128 = 14.
            LSeed = (((k1 * c + k2 * b) % 10000 * 10000 + k1 * b ) % 100000000 + 1) % 100000000;

            long index = LSeed % series.Length;
            // The returned entry is replaced by a fresh MGen value, so the table works as a
            // shuffle buffer and every output is an MGen value in (0,1).
            double returnValue = series[index];

            series[index] = MGen();
            return returnValue;
        }

        /// <summary>
        /// Copies the generator state and table only; originalMSeed, originalLSeed and a
        /// Distribution's z are left as they are.
        /// </summary>
        protected void copy(RandomStream toCopy)
        {
            if (this == toCopy)
            {
                return;
            }
            MSeed = toCopy.MSeed;
            LSeed = toCopy.LSeed;

            for (int i = 0; i < series.Length; i++)
            {
                series[i] = toCopy.series[i];
            }
        }

        private double MGen()
        {	// mixing
            // Over the three steps MSeed is multiplied by 3125 mod 2^26. An odd seed stays odd, so
            // the result is never 0, and the value lies strictly between 0 and 1.
            MSeed = MSeed * 25 % 67108864;
            MSeed = MSeed * 25 % 67108864;
            MSeed = MSeed * 5 % 67108864;

            if (MSeed == 0) MSeed = 1;
            return (MSeed / 67108864.0);
        }

        private void InitializeSeed(long MGSeed, long LCGSeed)
        {
            // Raw arguments are kept before any normalization, so Reset compares callers' values
            // and not the adjusted seeds.
            originalMSeed = MGSeed;
            originalLSeed = LCGSeed;

            if (MGSeed == 0) MGSeed = 772531;
            if (LCGSeed == 0) LCGSeed = 1878892440;

            // Even seeds are made odd so the multiplicative sequence cannot reach 0; for example
            // 772532 becomes 772531, the default.
            if ((MGSeed & 1) == 0) MGSeed--;
            if (MGSeed < 0) MGSeed = -MGSeed;
            if (LCGSeed < 0) LCGSeed = -LCGSeed;

            MSeed = MGSeed;
            LSeed = LCGSeed;

            bool reset = true;
            // Any input that normalizes to both defaults, such as (0,0), counts as default and
            // uses the shared static table.
            if ((MGSeed != 772531) || (LCGSeed != 1878892440))
                reset = false;

            for (int i = 0; i < series.Length; i++)
            {
                if (reset)
                {
                    // The first default stream in the process fills the shared table from MGen;
                    // later ones copy it, so all default streams start alike.
                    if (!_initialized)
                    {
                        series[i] = MGen();
                        defaultSeries[i] = series[i];
                    }
                    else
                    {
                        series[i] = defaultSeries[i];
                    }
                }
                else
                {
                    series[i] = MGen();
                }
            }

            if (reset)
            {
                // The seeds are saved after the table fill, so later default streams resume at
                // that same point in the sequence.
                if (!_initialized)
                {
                    startMSeed = MSeed;
                    startLSeed = LSeed;
                    _initialized = true;

                }
                else
                {
                    MSeed = startMSeed;
                    LSeed = startLSeed;
                };
            }
        }

        /// <summary>
        /// Parameters come in (lcg, mg) order, the reverse of the constructor's. Both branches
        /// reinitialize with the values passed.
        /// </summary>
        public virtual void Reset(long lcgSeed, long mgSeed)
        {
            if (mgSeed != originalMSeed || lcgSeed != originalLSeed)
            {
                InitializeSeed(mgSeed, lcgSeed);
            }
            else
            {
                InitializeSeed(originalMSeed, originalLSeed);
            }
        }

        #region Properties

        #region External Seed Control / Random Number Generator
        private double[] series = new double[128];
        private long MSeed;
        private long LSeed;

        private static bool _initialized = false;
        private static double[] defaultSeries = new double[128];
        private static long startMSeed = 0;
        private static long startLSeed = 0;
        protected long originalMSeed;
        protected long originalLSeed;
        #endregion

        #region Random Number Generator Testing/Verification
        /// <summary>
        /// Performs a simple test of the randomness of the Random Number Generator
        /// based on the Marsaglia "Overlapping Pairs" test.
        /// Returns:    A number that represents the percieved randomness
        ///             of the RNG; The closer this number is to 1.0, the more accurate the output of this RNG.
        /// </summary>
        public double Error()
        {
            long i;
            long[] Pairs = new long[100];
            for (i = 0; i < 100; i++)
                Pairs[i] = 0;
            // Draws 10000 values into 100 bins, which advances the stream. Uniform() is below 1,
            // so the bin index stays at 99 or below.
            for (i = 0; i < 10000; i++)
                Pairs[(int)(Uniform() * 100.0)]++;
            long Sum = 0;
            for (i = 0; i < 100; i++)
                Sum += Pairs[i] * Pairs[i];
            double Value = 100.0 * Sum;
            // Hold is the chi-square statistic, since the sum of (n-100)^2/100 equals Sum/100 -
            // 10000. With exactly 100 per bin, Sum is 10^6, Hold is 0 and the result is 1.0.
            double Hold = ((Value) / 10000.0) - 10000.0;
            return 1.0 - Hold / 100.0;
        }

        #endregion

        #endregion

    }

    [Serializable()]
    public class Distribution : RandomStream
    {
        private LognormalDistribution logNormal;
        private StandardGenerator standardGenerator;

        /// <summary>
        /// Distribution constructor.
        /// </summary>
        public Distribution(long MGSeed, long LCGSeed)
            : base(MGSeed, LCGSeed)
        {
            z = 0.0;
            // Seeded from the raw MGSeed cast to int, apart from this stream's own sequence.
            standardGenerator = new StandardGenerator((int)MGSeed);
            logNormal = new LognormalDistribution(standardGenerator);
        }

        /// <summary>
        /// Normal distribution.
        /// </summary>
        public double Normal(double mean, double deviation)
        {
            double result;

            // If a value is stored from the previous call, use it
            if (z != 0.0)
            {
                // Copy the value into the return variable and reset Z
                result = z;
                z = 0.0;
            }
            else
            {
                double s1, s2, sr;

                // Work out the random polar coordinates
                do
                {
                    // Seed 1 and 2
                    s1 = 2.0 * this.Uniform() - 1.0;
                    s2 = 2.0 * this.Uniform() - 1.0;

                    // Sphere
                    sr = s1 * s1 + s2 * s2;
                }
                // if sr is greater or equala to the radius, then run again
                while (sr >= 1.0);

                // sr is reused to hold the factor sqrt(-2 ln sr / sr).
                result = s1 * (sr = Math.Sqrt(-2.0 * Math.Log(sr) / sr));
                z = s2 * sr;
            }

            return (mean + result * deviation);
        }
        /// <summary>
        /// Uniform distribution.
        /// </summary>
        public double Uniform(double low, double high)
        {
            return low + (high - low) * Uniform();
        }
        /// <summary>
        /// Exponential distribution.
        /// </summary>
        public double Exponential(double mean)
        {
            // Uniform() never returns 0, so the logarithm stays finite.
            return (-mean * Math.Log(Uniform()));
        }

        /// <summary>
        /// Lognormal distribution.
        /// </summary>
        public double Lognormal(double mu, double sigma)
        {
            double r;

            // This shares the cached z with Normal, so mixing the calls interleaves one deviate
            // stream.
            r = Normal(mu, sigma);
            return (Math.Exp(r));
        }
        /// <summary>
        /// Lognormal distribution.
        /// </summary>
        public double Lognormal2(double mu, double sigma)
        {
            // This draws from the Troschuetz generator and does not advance this stream.
            logNormal.Mu = mu;
            logNormal.Sigma = sigma;

            return logNormal.NextDouble();
        }

        /// <summary>
        /// Triangular distribution.
        /// </summary>
        public double Triangular(double min, double max, double c)
        {
            double U = Uniform(0, 1);
            double V = 1 - U;
            // The threshold is the CDF at the mode. Example: min=0, max=10, c=2 gives 0.2. With
            // U=0.1 the result is sqrt(2)=1.414; with U=0.6, V=0.4 and the result is 10 -
            // sqrt(32)=4.34.
            if (U <= ((c - min) / (max - min)))
            {
                return (min + Math.Sqrt((max - min) * (c - min) * U));
            }
            else
            {
                return (max - Math.Sqrt((max - min) * (max - c) * V));
            }
        }

        public override void Reset(long lcgSeed, long mgSeed)
        {
            // This compares against the originals before base.Reset overwrites them, so the order
            // of these steps matters.
            if (mgSeed != originalMSeed || lcgSeed != originalLSeed || standardGenerator == null)
            {
                standardGenerator = new StandardGenerator((int)mgSeed);
                logNormal = new LognormalDistribution(standardGenerator);
            }
            standardGenerator.Reset();

            base.Reset(lcgSeed, mgSeed);
            // Clears any cached deviate so that samples after the reset do not depend on earlier
            // draws.
            z = 0.0;
        }

        #region Variables

        private double z;// Common variable for transforms

        #endregion
    }

}
