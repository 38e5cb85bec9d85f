/*
 * Turns the time interval exposed by WebAnvisa.TransactionRate into one of five AnvisaSpeed
 * levels. GetSpeed reads the interval, and InterpretIt maps it by comparing against fixed limits.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    using System;

    public class AnvisaSpeedometer
    {
        private static readonly TimeSpan FAST_INTERNET_SPEED = TimeSpan.FromMinutes(2.0);
        private static readonly TimeSpan NOT_VIABLE_FROM_INTERNET = TimeSpan.MaxValue;
        private static readonly TimeSpan VERY_FAST_INTERNET_SPEED = TimeSpan.FromSeconds(15.0);
        private static readonly TimeSpan VIABLE_INTERNET_SPEED = TimeSpan.FromMinutes(5.0);

        /// <summary>
        /// Limits are tested from smallest to largest, and each one is inclusive. For example, 90
        /// seconds is above 15 seconds but not above 2 minutes, so it gives Fast. Ten minutes
        /// passes every limit and gives NotViable.
        /// </summary>
        private static AnvisaSpeed InterpretIt(TimeSpan transactionInterval)
        {
            if (transactionInterval <= VERY_FAST_INTERNET_SPEED)
            {
                return AnvisaSpeed.VeryFast;
            }
            if (transactionInterval <= FAST_INTERNET_SPEED)
            {
                return AnvisaSpeed.Fast;
            }
            if (transactionInterval <= VIABLE_INTERNET_SPEED)
            {
                return AnvisaSpeed.Viable;
            }
            // Only TimeSpan.MaxValue itself reaches NotConnected. Every finite interval above 5
            // minutes falls through to NotViable.
            if (transactionInterval >= NOT_VIABLE_FROM_INTERNET)
            {
                return AnvisaSpeed.NotConnected;
            }
            return AnvisaSpeed.NotViable;
        }

        public static AnvisaSpeed GetSpeed()
        {
            return InterpretIt(WebAnvisa.TransactionRate);
        }

        public enum AnvisaSpeed
        {
            VeryFast,
            Fast,
            Viable,
            NotViable,
            NotConnected
        }
    }
}
