/*
 * Carries one queued job's argument array and an abort flag, which the manager sets during a soft
 * abort and the job's method can read.
 */
using System;

namespace Dranefen.General.Threading {
    public sealed class QueuedThreadState {
        #region Privates
        /// <summary>
        /// Volatile so a worker thread sees a value set from another thread.
        /// </summary>
        private volatile Boolean _abort;
        private Object[] _parameters;
        #endregion

        #region Constructor
        public QueuedThreadState(Object[] parameters) {
            _parameters = parameters;
        }
        #endregion

        #region Properties
        public Boolean Abort {
            get { return this._abort; }
            set { this._abort = value; }
        }

        public Object[] Parameters {
            get { return this._parameters; }
            set { this._parameters = value; }
        }
        #endregion

    }
}
