/*
 * Tracks connection health: it keeps the last four transaction intervals in a ring buffer, turns
 * their average into a quality score between 0 and 1, and stores a connection status. Events go
 * out through the injected IConnectionStatusEvents only when either value actually changes. It can
 * also test credentials with a WebAnvisa login, mapping its login exceptions to ConnectionStatus
 * values.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Sngpc.App.Anvisa;

namespace Caldazo.Sngpc.App.Domain.Implementation.Services
{
    [DependencyForSetup(typeof(IConnectionStatusService),"caldazo.sngpc.release")]
    public class ConnectionStatusService : IConnectionStatusService
    {
        /// <summary>
        /// Ring buffer size, so quality reflects only the four most recent intervals.
        /// </summary>
        const int _MAX_SAMPLES = 4;
        private static readonly TimeSpan _MIN_INTERVAL = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan _MAX_INTERVAL = TimeSpan.FromMinutes(20);
        private ConnectionStatus _connectionStatus;

        [Inject]
        // ReSharper disable once UnassignedField.Local
        private IConnectionStatusEvents _connectionStatusEvents;
        private decimal _quality;
        private int _samplePos;
        /// <summary>
        /// Samples are in minutes, each clamped to 1..20, and seeded at the maximum so a new
        /// service starts at quality 0.
        /// </summary>
        private readonly double[] _intervalSamples = new double[_MAX_SAMPLES];

        #region Implementation of IConnectionStatusService

        public ConnectionStatusService()
        {
            // Fills _connectionStatusEvents; the change notifications below depend on it.
            IoC.I.Solve(this);

            for (var i = 0; i < _intervalSamples.Length; i++)
            {
                _intervalSamples[i] = _MAX_INTERVAL.TotalMinutes;
            }
        }

        public ConnectionStatus Status { get { return _connectionStatus; } }

        public decimal Quality { get { return _quality; } }

        public void PutTransactionInterval(TimeSpan elapsedTime)
        {
            // Clamping keeps the average within 1..20, so the log below lies within 0..1 and
            // quality stays between 0 and 1.
            if (elapsedTime < _MIN_INTERVAL) elapsedTime = _MIN_INTERVAL;
            if (elapsedTime > _MAX_INTERVAL) elapsedTime = _MAX_INTERVAL;

            // Overwrites the oldest sample, with positions cycling 0, 1, 2, 3, 0, and so on.
            _intervalSamples[_samplePos % _MAX_SAMPLES] = elapsedTime.TotalMinutes;
            _samplePos++;

            var averageInterval = _intervalSamples.Average();
            // Quality is 1 minus the base-20 log of the rounded-up average; for samples 1, 20, 20,
            // 20 the average is 15.25, the ceiling 16, log20(16) ≈ 0.926 and quality ≈ 0.074,
            // while four 1-minute samples give quality 1.
            var newQuality = (decimal)(1.0 - (Math.Log(Math.Ceiling(averageInterval), _MAX_INTERVAL.TotalMinutes)));

            // Logs the previous quality, because _quality is updated only after this line.
            Trace.WriteLine(string.Format("[SAMPLES] Quality = {0}, Tempo Médio (Em Minutos) = {1}, Intervalos ({2})",
                _quality, averageInterval, _intervalSamples.Select(x => x.ToString(CultureInfo.InvariantCulture)).Aggregate((a, b) => a + ", " + b)));

            // Raises OnQualityChanged only on a real change, so repeated equal averages produce no
            // event.
            if (newQuality != _quality)
            {
                _quality = newQuality;
                _connectionStatusEvents.OnQualityChanged(newQuality);
            }
        }

        public void NotifyConnectionStatus(ConnectionStatus connectionStatus)
        {
            if (_connectionStatus != connectionStatus)
            {
                _connectionStatus = connectionStatus;
                _connectionStatusEvents.OnStatusChanged(_connectionStatus);
            }
        }

        /// <summary>
        /// Logs in with a fresh WebAnvisa client and returns the outcome without changing Status or
        /// raising events; exceptions not mapped below propagate to the caller.
        /// </summary>
        public ConnectionStatus CheckStatusForLogin(string email, string password, string cnpj)
        {
            // Email is trimmed and the CNPJ reformatted before login, while the password is passed
            // as given.
            email = email.Trim();
            cnpj = cnpj.ToCnpjFormat();

            var webAnvisa = new WebAnvisa();

            try
            {
                webAnvisa.DoLogin(email, password, cnpj, false, false);
                return ConnectionStatus.Ok;
            }
            catch (WebAnvisaInvalidTechnicalManagerOnLoginException)
            {
                return ConnectionStatus.InvalidTechnicalManager;
            }
            catch (WebAnvisaCompanyNotFoundOnLoginException)
            {
                return ConnectionStatus.CompanyNotFound;
            }
            catch (WebAnvisaUserBlockedException)
            {
                return ConnectionStatus.UserBlocked;
            }
            catch (WebAnvisaWrongLoginException)
            {
                return ConnectionStatus.WrongLogin;
            }
           catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
