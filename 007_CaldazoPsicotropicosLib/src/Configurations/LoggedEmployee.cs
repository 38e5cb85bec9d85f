/*
 * Singleton that holds who is logged in and what they may do. Either an Employee or an IntelliUser
 * is active, tracked by _mblnIsIntelliUser, and the identity getters read from whichever one that
 * flag marks. Besides the public setters, the two load overloads are the only code that grants
 * rights. The employee load compares the employee's id with the RT employee id, and the
 * IntelliUser load checks for level High or above. A load must run before EmployeeID, EmployeePwd
 * or EmployeeEmail is read, since they read the stored object without a null check.
 */
using System;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Employees;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;

namespace Caldazo.Psicotropicos.Lib.Configurations {
    /// <summary>
    /// Rights of the current session, either a regular employee or an IntelliUser; the flags stay
    /// set until changed through the setters or until an employee logs in after an IntelliUser.
    /// </summary>
    public class LoggedEmployee : SingletonPattern<LoggedEmployee> {
        /// <summary>
        /// Not cleared by the IntelliUser load; it stays set but is not read while the IntelliUser
        /// flag is true.
        /// </summary>
        Employee _mobjEmployee;
        IntelliUser _mobjIntelliUser;
        bool _mblnCanChangeData;
        bool _mblnIsIntelliUser;
        bool _mblnCanSendXml;

        /// <summary>
        /// Only the employee whose id matches the RT employee id gets change and send rights;
        /// others keep whatever flags were set before, except those an IntelliUser session gave.
        /// </summary>
        public void LoadEmployee(Employee objEmployee, long lngRtEmployeeID) {
            _mobjEmployee = objEmployee;
            // Runs before the flag is reset below; in the reverse order, rights granted to an
            // IntelliUser would survive the switch.
            if (_mblnIsIntelliUser) {
                _mblnCanChangeData = _mblnCanSendXml = false;
            }
            _mobjIntelliUser = null;
            _mblnIsIntelliUser = false;

            // For example, Id 12 with RT id 12 gets both rights, while Id 7 skips this block. A
            // null employee fails here when Id is read.
            if (_mobjEmployee.Id == lngRtEmployeeID) {
                _mblnCanChangeData = true;
                _mblnCanSendXml = true;
            }
        }

        public void LoadEmployee(IntelliUser objIntelliUser) {
            if (objIntelliUser == null) {
                throw new ArgumentNullException("objIntelliUser");
            }
            _mobjIntelliUser = objIntelliUser;
            _mblnIsIntelliUser = true;

            // Below High no flag changes, so rights from an earlier session remain.
            if (_mobjIntelliUser.Level >= IntelliUser.EnumIntelliUserLevel.High) {
                _mblnCanChangeData = _mblnCanSendXml = _mblnCanChangeData = true;
            }
        }

        public bool CanChangeData {
            get { return _mblnCanChangeData; }
            set { _mblnCanChangeData = value; }
        }

        public bool CanSendXML {
            get { return _mblnCanSendXml; }
            set { _mblnCanSendXml = value; }
        }

        /// <summary>
        /// Same test as CanChangeRTData, CanChangeRT and IsHighMaintenanceUser; an ordinary
        /// employee session always gets false.
        /// </summary>
        public bool CanChangeMainDrugstoreData {
            get {
                if (_mblnIsIntelliUser && _mobjIntelliUser.Level >= IntelliUser.EnumIntelliUserLevel.High) {
                    return true;
                }

                return false;
            }
        }

        public bool CanChangeRTData {
            get {
                if (_mblnIsIntelliUser && _mobjIntelliUser.Level >= IntelliUser.EnumIntelliUserLevel.High) {
                    return true;
                }

                return false;
            }
        }

        public bool CanChangeRT {
            get {
                if (_mblnIsIntelliUser && _mobjIntelliUser.Level >= IntelliUser.EnumIntelliUserLevel.High) {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// An IntelliUser session yields 0 instead of an id.
        /// </summary>
        public long EmployeeID {
            get {
                if (_mblnIsIntelliUser) {
                    return 0;
                }
                return _mobjEmployee.Id;
            }
        }

        public string EmployeePwd {
            get {
                if (_mblnIsIntelliUser) {
                    return _mobjIntelliUser.Pwd;
                }
                return _mobjEmployee.Pwd;
            }
            // The value is ignored in an IntelliUser session.
            set {
                if (!_mblnIsIntelliUser) {
                    _mobjEmployee.Pwd = value;
                }
            }
        }

        public string EmployeeEmail {
            get {
                if (_mblnIsIntelliUser) {
                    return _mobjIntelliUser.Email;
                }
                return _mobjEmployee.Email;
            }
        }

        public bool IsHighMaintenanceUser {
            get {
                if (_mblnIsIntelliUser && _mobjIntelliUser.Level >= IntelliUser.EnumIntelliUserLevel.High) {
                    return true;
                }

                return false;
            }
        }
    }
}
