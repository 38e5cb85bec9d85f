/*
 * Hands out open database connections to DataObject.Execute, which calls Free when the statement
 * ends. With PoolingActive off, each request opens a new connection and Free closes it. With it
 * on, connections live in one static list marked Free or Busy and are reused. The list is capped
 * at PoolMax, and free connections whose one-minute TimeoutChecker reports true are pruned
 * whenever a pooled one is reused. RecoverConnection calls ClearAllConnection to drop every
 * connection after the link to the server is lost.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Bridevan.Biblioteca.DatabaseLib.Factories;
using ControlsLib.Timers;

namespace Bridevan.Biblioteca.DatabaseLib.DataObject
{
    public class IntelliConnection : IDisposable
    {
       public enum UdtStatus { Free, Busy }

        /// <summary>
        /// Only filled when pooling is on; GetFreeConnection locks on this list itself.
        /// </summary>
        private static List<IntelliConnection> _connectionList = new List<IntelliConnection>();

        /// <summary>
        /// Quantidade mxima de conexes
        /// </summary>
        public static short PoolMax = 40;

        /// <summary>
        /// Indica se o pooling est habilitado
        /// </summary>
        public static bool PoolingActive = false;

        private UdtStatus _status;
        private IDbConnection _connection = null;
        /// <summary>
        /// Reset whenever the connection is handed out again; Check is what marks an idle free
        /// connection for removal.
        /// </summary>
        private TimeoutChecker _timeoutChecker = new TimeoutChecker(TimeSpan.FromMinutes(1));

        private bool _disposed = false;

        #region [ Construtor ]
        /// <summary>
        /// Opens at once, so an open failure propagates and no object is returned.
        /// </summary>
        private IntelliConnection()
        {
            _connection = FactoryManager.Instance.DefaultFactory.CreateNewConnection();
            _connection.Open();
        }
        ~IntelliConnection()
        {
            Dispose(true);
        }
        #endregion

        /// <summary>
        /// Finaliza a conexo.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            try
            {
                if (_connection.State == ConnectionState.Open)
                {
                    _connection.Close();
                }

                _disposed = true;
            }catch(Exception _) { }
        }

        #region [ Propriedades ]

        public IDbConnection Connection
        {
            get
            {
                return _connection;
            }
        }

        public TimeoutChecker TimeoutChecker
        {
            get
            {
                return _timeoutChecker;
            }
        }
        #endregion

        #region [ Mtodos Pblicos ]

        /// <summary>
        /// Retorna uma conexo.
        /// </summary>
        /// <returns></returns>
        public static IntelliConnection GetFreeConnection()
        {
            // Pooling off: every call opens a separate connection, which Free closes.
            if (!PoolingActive)
            {
                return new IntelliConnection();
            }

            IntelliConnection varReturn = null;

            lock (_connectionList)
            {

            // Obtem a lista de conexes livres.
            IEnumerable<IntelliConnection> objQuery = from item in _connectionList
                                                      where item._status == IntelliConnection.UdtStatus.Free
                                                      select item;

            // Verifica se a lista de conexes est vazia.
            if (!objQuery.Any())
            {
                // E.g. with PoolMax 40 and 40 busy connections listed, the 41st request throws
                // instead of waiting.
                if (_connectionList.Count >= PoolMax)
                    throw new Exception("Não existem connexões disponiveis no pooling");

                varReturn = new IntelliConnection();

                // Adiciona a conexo na Lista.
                _connectionList.Add(varReturn);

                varReturn._status = IntelliConnection.UdtStatus.Busy;
            }
            else
            {
                varReturn = objQuery.First();

                if (varReturn._connection.State != ConnectionState.Open)
                {
                    // A free connection that is no longer open is dropped from the list, and the
                    // search repeats; the nested call re-enters the same lock, which a thread may
                    // do.
                    _connectionList.Remove(varReturn);
                    return IntelliConnection.GetFreeConnection();
                }

                varReturn._status = IntelliConnection.UdtStatus.Busy;
                varReturn.TimeoutChecker.Reset();

                lock (_connectionList)
                {
                    // Runs only on the reuse path, after the chosen connection is already marked
                    // Busy, so it can never be pruned here.
                    var objConnections = (from item in _connectionList
                                where (item._status == UdtStatus.Free) && item.TimeoutChecker.Check()
                                select item).ToList();

                    if (objConnections.Count > 0)
                    {
                        objConnections.ForEach(delegate (IntelliConnection item)
                        {
                            item.Remove();
                        }
                        );
                    }
                }
            }

            }

            return varReturn;
        }


        /// <summary>
        /// Encerra todas as conexo.
        /// </summary>
        public static void ClearAllConnection()
        {
            // Clears the provider's own pools first, then closes each listed connection, busy or
            // free, and empties the list.
            if (FactoryManager.Instance.DefaultFactory != null)
                FactoryManager.Instance.DefaultFactory.ClearAllPools();

            _connectionList.ForEach(
                            delegate(IntelliConnection item)
                            {
                                item.Dispose();
                            }
                            );

            _connectionList.Clear();
        }

        /// <summary>
        /// Libera a conexo para a utilizao
        /// por outros usurios
        /// </summary>
        public void Free()
        {
            // With pooling the connection stays open for reuse; without it, it is closed at once.
            if (PoolingActive)
            {
                this._status = IntelliConnection.UdtStatus.Free;
            }
            else
            {
                this.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(false);
        }
        #endregion

        #region [ Mtodo internos ]
        /// <summary>
        /// Method to remove a connection.
        /// </summary>
        internal void Remove()
        {
            // Used by pruning to take one connection out of the pool and close it, ignoring any
            // error.
            try
            {
                _connectionList.Remove(this);
                Dispose();
            }
            catch { }
        }
        #endregion
    }
}
