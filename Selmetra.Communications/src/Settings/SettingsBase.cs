/*
 * Base for every interface settings type. It supplies terminators, timeout, change notification
 * and computed display strings, and each subclass provides the type, name, text form, copy and
 * validation. The constructor sets "\\n" terminators and a 2000 ms timeout; subclass constructors
 * run afterwards and may replace them. Members marked JsonIgnore are computed or runtime-only and
 * are left out of Newtonsoft serialization.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Interfaces;
using Newtonsoft.Json;

namespace Selmetra.Communications.Settings
{
    public abstract class SettingsBase : IInterfaceSettings, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setters pass their property name explicitly, and many also pass "AsString", because that
        /// value is computed from ToString and has no setter of its own to raise it.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected SettingsBase()
        {
            // The terminators hold the two-character escape text (backslash, n), not a line-feed
            // character. TerminatorValue matches on that text.
            CommandTerminator = "\\n";
            ResponseTerminator = "\\n";
            Timeout = 2000;
        }

        [JsonIgnore]
        public bool FlushEnable { get; set; }

        [JsonIgnore]
        public bool IsSerial => InterfaceType == InterfaceType.Serial;
        [JsonIgnore]
        public bool IsGpib => InterfaceType == InterfaceType.GPIB;
        [JsonIgnore]
        public bool IsVisa => InterfaceType == InterfaceType.VISA;

        private string _commandTerminator;
        public string CommandTerminator
        {
            get { return _commandTerminator; }
            set
            {
                _commandTerminator = value;
                NotifyPropertyChanged("CommandTerminator");
            }
        }
        
        private string _responseTerminator;
        public string ResponseTerminator
        {
            get { return _responseTerminator; }
            set
            {
                _responseTerminator = value;
                NotifyPropertyChanged("ResponseTerminator");
            }
        }

        private int _timeout;
        public int Timeout
        {
            get { return _timeout;  }
            set
            {
                _timeout = value;
                NotifyPropertyChanged("Timeout");
            }
        }

        [JsonIgnore]
        public string AsString => ToString();
        [JsonIgnore]
        public IInterfaceSettings SecondarySettings { get; set; }
        /// <summary>
        /// Joins the subclass text, both terminators and the timeout. A default GpibSettings gives
        /// "0:…,&lt;LF&gt;,&lt;LF&gt;,15000ms" after its own name.
        /// </summary>
        [JsonIgnore]
        public string AllSettings => $"{AsString},{TerminatorValue(CommandTerminator)},{TerminatorValue(ResponseTerminator)},{Timeout}ms";

        [JsonIgnore]
        public bool DefaultSettingsLoaded { get; set; }

        private string TerminatorValue(string term)
        {
            string response;
            // Maps the escape texts "\\n", "\\r" and "\\r\\n" to <LF>, <CR> and <CR><LF> for
            // display.
            switch (term)
            {
                case "\\n":
                    response = "<LF>";
                    break;
                case "\\r":
                    response = "<CR>";
                    break;
                case "\\r\\n":
                    response = "<CR><LF>";
                    break;
                default:
                    response = $"{term:X2}";
                    break;
            }
            return response;
        }

        public abstract InterfaceType InterfaceType { get; }
        public abstract string GetName();
        public abstract override string ToString();
        public abstract void UpdateSettings(IInterfaceSettings settings);
        public abstract bool Validate();
    }
}
