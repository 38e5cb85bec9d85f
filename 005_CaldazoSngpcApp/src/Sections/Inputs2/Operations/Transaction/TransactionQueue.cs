/*
 * Collects database actions and post-commit callbacks, then runs them in two stages. First, every
 * action runs against one Firebird transaction begun on a pooled connection. Then, once that
 * transaction has committed, every callback runs. Execute copies and empties both lists before
 * running anything, so anything enqueued while it runs waits for the next Execute.
 */
using System;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction
{
    /// <summary>
    /// Fila de ações executadas numa única transação do Firebird. Se uma ação falha, tudo é
    /// desfeito e a exceção segue; as ações de EnqueueAfter rodam só depois do commit.
    /// </summary>
    public class TransactionQueue
    {
        private readonly List<Action<FbTransaction>> _actions = new List<Action<FbTransaction>>();
        private readonly List<Action> _afterActions = new List<Action>();

        public void Enqueue(Action<FbTransaction> action)
        {
            _actions.Add(action);
        }

        public void EnqueueAfter(Action action)
        {
            _afterActions.Add(action);
        }

        public void Execute()
        {
            // Because the lists are cleared first, a failed run also discards its queued work,
            // including the after-actions; a retry must enqueue everything again.
            var actions = _actions.ToArray();
            var afterActions = _afterActions.ToArray();
            _actions.Clear();
            _afterActions.Clear();

            // With no database actions, no connection is taken, but the after-actions still run.
            if (actions.Length > 0)
            {
                var connection = IntelliConnection.GetFreeConnection();
                var transaction = (FbTransaction)connection.Connection.BeginTransaction();
                try
                {
                    foreach (var action in actions)
                    {
                        action(transaction);
                    }

                    transaction.Commit();
                }
                catch (Exception)
                {
                    // The rethrow leaves Execute before the after-action loop, so a rolled-back
                    // run never runs them.
                    transaction.Rollback();
                    throw;
                }
                finally
                {
                    connection.Free();
                }
            }

            // These run outside the transaction: an exception here leaves the commit in place and
            // skips the remaining callbacks.
            foreach (var action in afterActions)
            {
                action();
            }
        }
    }
}
