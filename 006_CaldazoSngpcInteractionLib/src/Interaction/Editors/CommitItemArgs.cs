/*
 * Event data carrying one read-only flag, fixed at construction, that tells handlers whether the
 * commit was confirmed.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Editors {
    using System;

    public class CommitItemArgs : EventArgs {
        #region Properties

        public bool Confirmed {
            get { return _confirmed; }
        }

        #endregion Properties

        #region Fields

        private readonly bool _confirmed;

        #endregion

        #region Constructors

        public CommitItemArgs(bool confirmed) {
            _confirmed = confirmed;
        }

        #endregion Constructors
    }
}
