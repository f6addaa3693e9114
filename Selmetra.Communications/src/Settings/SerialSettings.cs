/*
 * Settings for one serial port: port name, baud rate, parity, data bits, stop bits and handshake
 * with its DTR/RTS lines. These are written and read as a "COM3:19200,E,7,2,X" style string
 * through CommunicationEnumHelper. ParseSettings resets every field to 9600,N,8,1,N before
 * applying the parts it finds, so missing or unreadable parts keep those values. Each setter
 * raises a change notice for its property and for AsString. Timeout is set to 0 and the response
 * terminator to empty, replacing the base defaults.
 */
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Interfaces;
using System;
using System.IO.Ports;

namespace Selmetra.Communications.Settings
{
	public class SerialSettings : SettingsBase
	{
		public SerialSettings()
		{
			SerialPort = string.Empty;
			BaudRate = 9600;
			DataBits = 8;
			StopBits = StopBits.One;
			Parity = Parity.None;
			Handshake = Handshake.None;
			DtrEnable = false;
			RtsEnable = false;
			ResponseTerminator = string.Empty;
			Timeout = 0; 
		}

		public SerialSettings(SerialSettings settings)
		{
			// With a null source this returns early and leaves only the base defaults set. Port,
			// baud rate and data bits stay at null and 0.
			if (settings == null) return;
			SerialPort = settings.SerialPort;
			BaudRate = settings.BaudRate;
			Parity = settings.Parity;
			DataBits = settings.DataBits;
			StopBits = settings.StopBits;
			Handshake = settings.Handshake;
			DtrEnable = settings.DtrEnable;
			RtsEnable = settings.RtsEnable;
			Timeout = settings.Timeout;
			CommandTerminator = settings.CommandTerminator;
			ResponseTerminator = settings.ResponseTerminator;
		}

		public SerialSettings(string settings)
		{
			// This constructor does not chain to the parameterless one. A blank string therefore
			// leaves SerialPort null and BaudRate and DataBits at 0. Terminator and timeout are
			// set after parsing, so the settings string cannot change them.
			if (!string.IsNullOrWhiteSpace(settings)) ParseSettings(settings);
			ResponseTerminator = string.Empty;
			Timeout = 0; 
		}

		public override InterfaceType InterfaceType => InterfaceType.Serial;

		#region Public Properties

		private string _serialPort;
		private int _baudRate;
		private Parity _parity;
		private int _dataBits;
		private StopBits _stopBits;
		private Handshake _handshake;
		private bool _dtrEnable;
		private bool _rtsEnable;

		public string SerialPort
		{
			get
			{
				return _serialPort;
			}
			set
			{
				_serialPort = value;
				NotifyPropertyChanged("SerialPort");
				NotifyPropertyChanged("AsString");
			}
		}

		public int BaudRate
		{
			get
			{
				return _baudRate;
			}
			set
			{
				_baudRate = value;
				NotifyPropertyChanged("BaudRate");
				NotifyPropertyChanged("AsString");
			}
		}

		public Parity Parity
		{
			get
			{
				return _parity;
			}
			set
			{
				_parity = value;
				NotifyPropertyChanged("Parity");
				NotifyPropertyChanged("AsString");
			}
		}

		public int DataBits
		{
			get
			{
				return _dataBits;
			}
			set
			{
				_dataBits = value;
				NotifyPropertyChanged("DataBits");
				NotifyPropertyChanged("AsString");
			}
		}

		public StopBits StopBits
		{
			get
			{
				return _stopBits;
			}
			set
			{
				_stopBits = value;
				NotifyPropertyChanged("StopBits");
				NotifyPropertyChanged("AsString");
			}
		}

		public Handshake Handshake
		{
			get
			{
				return _handshake;
			}
			set
			{				
				_handshake = value;
				NotifyPropertyChanged("Handshake");
				NotifyPropertyChanged("AsString");
			}
		}

		public bool DtrEnable
		{
			get
			{
				return _dtrEnable;
			}

			set
			{				
				_dtrEnable = value;
				NotifyPropertyChanged("DtrEnable");
				NotifyPropertyChanged("AsString");
			}
		}

		public bool RtsEnable
		{
			get 
			{
				return _rtsEnable;
			}

			set
			{				
				_rtsEnable = value;
				NotifyPropertyChanged("RtsEnable");
				NotifyPropertyChanged("AsString");
			}
		}

		#endregion

		#region Public Methods		

		public override string GetName()
		{
			return SerialPort;
		}

		public override string ToString()
		{
			// Produces the same layout ParseSettings reads. COM1 with defaults gives
			// "COM1:9600,N,8,1,N", and DTR on with no handshake gives "D" as the last field.
			return $"{GetName()}:{BaudRate},{Parity.GetParityString()},{DataBits},{StopBits.GetStopBitsString()},{Handshake.GetHandshakeString(DtrEnable)}";
		}

		public override void UpdateSettings(IInterfaceSettings settings)
		{
			var serialSettings = settings as SerialSettings;
			if (serialSettings != null)
			{
				SerialPort = serialSettings.SerialPort;
				BaudRate = serialSettings.BaudRate;
				Parity = serialSettings.Parity;
				DataBits = serialSettings.DataBits;
				StopBits = serialSettings.StopBits;
				Handshake = serialSettings.Handshake;
				DtrEnable = serialSettings.DtrEnable;
				RtsEnable = serialSettings.RtsEnable;
				CommandTerminator = serialSettings.CommandTerminator;
				ResponseTerminator = serialSettings.ResponseTerminator;
				Timeout = serialSettings.Timeout;
			}
		}

		public override bool Validate()
		{
			// The port name must start with "COM", the baud rate must be 50 to 256000, and data
			// bits must be 7 or 8. Parity, stop bits and handshake are not checked.
			if (string.IsNullOrWhiteSpace(SerialPort) || !SerialPort.StartsWith("COM", StringComparison.CurrentCultureIgnoreCase)) return false;
			if (BaudRate < 50 || BaudRate > 256000) return false;
			if (DataBits < 7 || DataBits > 8) return false;
			return true;
		}

		#endregion

		#region Private Methods		

		private void ParseSettings(string settings)
		{
			// Upper-cased once here, so parity and handshake letters may be given in either case.
			var part = settings.ToUpper().Split(':');
			// A first part that does not start with "COM" is ignored, and SerialPort keeps its
			// previous value.
			if (!string.IsNullOrWhiteSpace(part[0]) && part[0].StartsWith("COM", StringComparison.CurrentCultureIgnoreCase)) SerialPort = part[0];
			BaudRate = 9600;
			Parity = Parity.None;
			DataBits = 8;
			StopBits = StopBits.One;
			// Sets Handshake None with DTR and RTS off before parsing. If the fifth field holds an
			// unknown code, ConfigureHandshakeSettings returns false without changes and this
			// default stays.
			CommunicationEnumHelper.ConfigureHandshakeSettings(this, "N");
			if (part.Length > 1 && !string.IsNullOrWhiteSpace(part[1]))
			{
				var config = part[1].Split(',');
				if (config.Length > 0 && !string.IsNullOrWhiteSpace(config[0]))
				{
					int value;
					// A non-numeric baud falls back to 9600. No range check is made here; that is
					// left to Validate.
					BaudRate = int.TryParse(config[0], out value) ? value : 9600;
				}
				if (config.Length > 1 && !string.IsNullOrWhiteSpace(config[1]))
				{
					Parity = CommunicationEnumHelper.GetParityFromString(config[1]);
				}
				if (config.Length > 2 && !string.IsNullOrWhiteSpace(config[2]))
				{
					int value;
					DataBits = int.TryParse(config[2], out value) ? value : 8;
				}
				if (config.Length > 3 && !string.IsNullOrWhiteSpace(config[3]))
				{
					StopBits = CommunicationEnumHelper.GetStopBitsFromString(config[3]);
				}
				if (config.Length > 4 && !string.IsNullOrWhiteSpace(config[4]))
				{
					CommunicationEnumHelper.ConfigureHandshakeSettings(this, config[4].ToUpper());
				}
			}
		}

		#endregion
	}
}
