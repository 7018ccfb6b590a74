// Stand-in for the free Mersenne Twister class: the MT19937 generator (Matsumoto and Nishimura, 1998), one sequence for one seed.
using System;

namespace CenterSpace.Free {
    public class MersenneTwister {
        private const int N = 624;
        private const int M = 397;
        private const uint MatrixA = 0x9908b0dfU;
        private const uint UpperMask = 0x80000000U;
        private const uint LowerMask = 0x7fffffffU;

        private readonly uint[] mt = new uint[N];
        private int mti;

        public MersenneTwister() : this(Environment.TickCount) {}

        public MersenneTwister(int seed) {
            mt[0] = (uint)seed;
            for (mti = 1; mti < N; mti++) {
                mt[mti] = 1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
            }
        }

        /// <summary>The next 32-bit output of the generator.</summary>
        private uint NextUInt32() {
            if (mti >= N) {
                for (int k = 0; k < N; k++) {
                    uint y = (mt[k] & UpperMask) | (mt[(k + 1) % N] & LowerMask);
                    mt[k] = mt[(k + M) % N] ^ (y >> 1) ^ ((y & 1U) != 0 ? MatrixA : 0U);
                }
                mti = 0;
            }
            uint x = mt[mti++];
            x ^= x >> 11;
            x ^= (x << 7) & 0x9d2c5680U;
            x ^= (x << 15) & 0xefc60000U;
            x ^= x >> 18;
            return x;
        }

        /// <summary>A value in [0, 1).</summary>
        private double NextDouble() {
            return NextUInt32() * (1.0 / 4294967296.0);
        }

        /// <summary>A non-negative value: the 32-bit output without its lowest bit.</summary>
        public int Next() {
            return (int)(NextUInt32() >> 1);
        }

        /// <summary>A value in [0, maxValue).</summary>
        public int Next(int maxValue) {
            return (int)(NextDouble() * maxValue);
        }

        /// <summary>A value in [minValue, maxValue], both ends included: the callers draw a list index with
        /// (0, count - 1) and a roll between a config's lower and upper bound.</summary>
        public int Next(int minValue, int maxValue) {
            return minValue + (int)(NextDouble() * ((long)maxValue - minValue + 1));
        }
    }
}
