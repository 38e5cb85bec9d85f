/*
 * Buffers import lines as pending tickets inside one transaction. The first WritePendingLine opens
 * a dedicated connection and transaction, and every later line joins it. Commit or Rollback ends
 * the transaction and releases both objects. The expected order is any number of writes, then
 * Commit. Dispose calls Rollback, which does nothing once Commit has run.
 */
using System;
using System.Data;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.Factories;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport
{
    /// <summary>
    /// Writes every line as a pending IMPORT_MOVIMENTATION_TICKET inside one transaction, opened
    /// on a connection of its own.
    /// </summary>
    public partial class ImportBufferWriter
    {
        private IDbConnection _connection;
        private IDbTransaction _transaction;

        public void WritePendingLine(string importLine)
        {
            // The fields are null until the first line and again after Close, so a write after
            // Commit starts a new connection and transaction.
            if (_transaction == null)
            {
                _connection = FactoryManager.Instance.DefaultFactory.CreateNewConnection();
                _connection.Open();
                _transaction = _connection.BeginTransaction();
            }

            var ticket = new ImportMovimentationTicket
                         {
                             Transaction = _transaction,
                             Text = importLine,
                             Date = DateTime.Now,
                             Status = ImportMovimentationTicket.TicketStatus.Pending
                         };
            ticket.Insert();
        }

        public void Commit()
        {
            // With no line written there is nothing to commit, and the call returns without
            // touching the database.
            if (_transaction == null) return;

            _transaction.Commit();
            Close();
        }

        public void Rollback()
        {
            if (_transaction == null) return;

            _transaction.Rollback();
            Close();
        }

        public void Dispose()
        {
            // Lines not committed are dropped.
            Rollback();
        }

        private void Close()
        {
            // Both fields are reset to null so the next write reopens them, and so that Commit,
            // Rollback and Dispose become no-ops.
            _transaction.Dispose();
            _transaction = null;
            _connection.Close();
            _connection.Dispose();
            _connection = null;
        }
    }
}
