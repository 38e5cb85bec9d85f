/*
 * Hands out IDataLocker objects through a static builder that callers can replace. Callers wrap
 * their work in a using block on whatever CreateDataLocker returns. The default builder returns a
 * locker whose Dispose does nothing. Setting CurrentDataLockerBuilder swaps in another builder for
 * every later call.
 */
namespace TalnoZa.MeldelixText.Data.TextBox
{
    using System;

    public partial class DataLockerFactory
    {
        public interface IDataLockerBuilder
        {
            IDataLocker Build();
        }

        private class DefaultDataLockerBuilder : IDataLockerBuilder
        {
            public IDataLocker Build()
            {
                return new DefaultDataLocker();
            }

            private class DefaultDataLocker : IDataLocker, IDisposable
            {
                // lixo de sintaxe
                public void Dispose()
                {
                }
            }
        }

        /// <summary>
        /// Static, so one builder is shared by every caller; replacing it changes what all later
        /// CreateDataLocker calls return.
        /// </summary>
        private static IDataLockerBuilder _currentDataLockerBuilder = new DefaultDataLockerBuilder();

        public static IDataLockerBuilder CurrentDataLockerBuilder
        {
            // Write-only; rejecting null means CreateDataLocker always has a builder to call.
            set
            {
                if (value == null)
                {
                    throw new InvalidOperationException("CurrentDataLockerBuilder não pode ser definido com null");
                }

                _currentDataLockerBuilder = value;
            }
        }

        public static IDataLocker CreateDataLocker()
        {
            return _currentDataLockerBuilder.Build();
        }
    }
}
