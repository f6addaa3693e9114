/*
 * Keeps the status bar's text values as change-notifying properties and updates them from
 * EventStatusBarInfo messages. The constructor subscribes to the given CommandRunner, then seeds
 * status, database, user and version. Each later message overwrites one item. Status writes pass
 * through a guard that stops a Ready status from turning back into Alert. A run-time message
 * stamps the current date and time only when the status is not already Running.
 */
using Zaltevik;
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Events;
using Metcal.Storage;
using Metcal.i18n;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    [Export(typeof(RunTimeStatusBarViewModel))]
    public class RunTimeStatusBarViewModel : PropertyChangedBase, IHandle<EventStatusBarInfo>
    {
        CommandRunner runner;
        private string _statusInfo;
        private string _versionInfo;
        private string _userInfo;
        private string _dateTimeInfo;
        private string _databaseInfo;
        private string _workstationInfo;

        [ImportingConstructor]
        public RunTimeStatusBarViewModel(CommandRunner cmdRunner)
        {
            runner = cmdRunner;
            runner.Subscribe<EventStatusBarInfo>(this);

            setInitialStatusBarInfo();
        }

        public string StatusInfo
        {
            get { return _statusInfo; }
            set
            {
                // When the guard refuses, the setter skips both the write and the change
                // notification, so bound views keep showing the previous status.
                if (allowStatusChange(value))
                {
                    _statusInfo = value;
                    NotifyOfPropertyChange(() => StatusInfo);
                }
            }
        }

        public string UserInfo
        {
            get { return _userInfo; }
            set
            {
                _userInfo = value;
                NotifyOfPropertyChange(() => UserInfo);
            }
        }

        public string DateTimeInfo
        {
            get { return _dateTimeInfo; }
            set
            {
                _dateTimeInfo = value;
                NotifyOfPropertyChange(() => DateTimeInfo);
            }
        }

        public string DatabaseInfo
        {
            get { return _databaseInfo; }
            set
            {
                _databaseInfo = value;
                NotifyOfPropertyChange(() => DatabaseInfo);
            }
        }

        public string WorkstationInfo
        {
            get { return _workstationInfo; }
            set
            {
                _workstationInfo = value;
                NotifyOfPropertyChange(() => WorkstationInfo);
            }
        }

        public string VersionInfo
        {
            get { return _versionInfo; }
            set
            {
                _versionInfo = value;
                NotifyOfPropertyChange(() => VersionInfo);
            }
        }

        /// <summary>
        /// Prevents "Alert" from replacing "Ready" (to not disturb after the "Alert" has been cleared)
        /// </summary>
        private bool allowStatusChange(string status)
        {
            // Compares the strings L.Instance.__ returns for each status name, ignoring case. For
            // example, current "Ready" with incoming "alert" returns false, while current
            // "Running" with incoming "Alert" returns true. StatusInfo must already be non-null
            // here.
            bool ret = true;

            if (StatusInfo.Equals(L.Instance.__(StatusBarStatuses.Ready.ToString()), StringComparison.OrdinalIgnoreCase))
            {
                if (status.Equals(L.Instance.__(StatusBarStatuses.Alert.ToString()), StringComparison.OrdinalIgnoreCase))
                {
                    ret = false;
                }
            }
            return ret;
        }

        private void setInitialStatusBarInfo()
        {
            // Writes the field directly rather than through the StatusInfo setter, because the
            // guard calls StatusInfo.Equals, which would throw while the field is still null.
            _statusInfo = L.Instance.__(StatusBarStatuses.Ready.ToString());
            // The database label is one of two fixed strings chosen by RunTime.UseMetConnect; a
            // later Database message can replace it.
            if(!RunTime.UseMetConnect)
            {
                DatabaseInfo = "MET/TEAM";
            }
            else
            {
                DatabaseInfo = "MET/CONNECT";
            }

            IMetcalStorage ms = McRegistry.MetcalStorage;
            UserInfo = ms.UserFullName;
            VersionInfo = VersionUtilites.MetcalVersionString;
        }

        private void setStartDateTime()
        {
            // Joins the current culture's short date ("d") and short time ("t") with one space.
            // DateTime.Now is read separately for each part.
            string dt = string.Format("{0} {1}", DateTime.Now.ToString("d"), DateTime.Now.ToString("t"));
            DateTimeInfo = dt;
            // Setting Running here is what makes later Run_Datetime messages skip, so the first
            // start time stays until the status changes to something else.
            StatusInfo = L.Instance.__(StatusBarStatuses.Running.ToString());
        }

        public void Handle(EventStatusBarInfo message)
        {
            if (message != null)
            {
                // A null message, or an item type not listed here, changes nothing.
                switch (message.Item)
                {
                    case StatusBarItemType.Mcrt_Version:
                        VersionInfo = message.Text;
                        break;
                    case StatusBarItemType.Status:
                        StatusInfo = message.Text;
                        break;
                    case StatusBarItemType.User:
                        UserInfo = message.Text;
                        break;
                    case StatusBarItemType.Run_Datetime:
                        // The message text is ignored for this item, and the time always comes
                        // from the clock. This comparison is ordinal and case-sensitive, unlike
                        // the one in the guard.
                        if (!StatusInfo.Equals(L.Instance.__(StatusBarStatuses.Running.ToString())))
                        {
                            setStartDateTime();
                        }
                        break;
                    case StatusBarItemType.Database:
                        DatabaseInfo = message.Text;
                        break;
                    case StatusBarItemType.Workstaion_Id:
                        WorkstationInfo = message.Text;
                        break;
                }

            }
        }
    }
}
