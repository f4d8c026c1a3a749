/*
 * One Random shared by all callers; the lock lets only one thread draw from it at a time.
 */
using System;

namespace ZalvaRa.DomainLogic.Utils
{
    public static class RandomNumbers
    {
        private static readonly Random random = new Random();

        public static int Next(int max)
        {
            lock (random)
                return random.Next(max);
        }
    }
}
