using Selmetra.Calibration.Metcal.Helpers;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Dialogs
{
	public partial class AboutWindow : System.Windows.Window, INotifyPropertyChanged
	{
		#region Private Fields

		private string _activeFacility;

		private string _applicationName;

		private string _copyright;

		private string _userId;

		private string _userName;

		private string _version;

		#endregion

		public AboutWindow()
		{
			InitializeComponent();

			// The XAML bindings resolve against this window's own properties, so every setter must
			// raise PropertyChanged for the view to update.
			DataContext = this;

			// Window title
			Title = L.Instance.__("About");

			btnOk.Click += (_, _) => Close();

			// Hotkeys
			KeyDown += (_, args) =>
			{
				if (args.Key == Key.Escape)
					Close();
			};

			// Start centered above parent window
			if (WindowHelper.MainWindow != null)
			{
				Owner = WindowHelper.MainWindow;
				WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}

			// Activated fires each time the window regains focus, so the z-order and control-box
			// changes are reapplied every time, not only once.
			Activated += (_, _) =>
			{
				WindowHelper.BringToTop(this);
				WindowHelper.RemoveControlBox(this);
			};
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public string ActiveFacility
		{
			get { return _activeFacility; }
			set
			{
				_activeFacility = value;
				NotifyPropertyChanged();
				NotifyPropertyChanged(nameof(HasActiveFacility));
			}
		}

		/// <summary>
		/// Drives the facility row's visibility: null, empty or whitespace hides it.
		/// ActiveFacility's setter also notifies this name, so the binding re-reads it on each
		/// change.
		/// </summary>
		public Visibility HasActiveFacility
		{
			get
			{
				if (string.IsNullOrWhiteSpace(ActiveFacility))
					return Visibility.Collapsed;

				return Visibility.Visible;
			}
		}

		public string ApplicationName
		{
			get { return _applicationName; }
			set
			{
				_applicationName = value;
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Computed on each read and never notified, since the runtime version cannot change while
		/// the window is open.
		/// </summary>
		public string CLRVersion
		{
			get
			{
				return $"Common Language Runtime {Environment.Version}";
			}
		}

		public string Copyright
		{
			get { return _copyright; }
			set
			{
				_copyright = value;
				NotifyPropertyChanged();
			}
		}

		public string NetVersion
		{
			get
			{
				return "Microsoft .NET Framework " + GetDotNetVersion();
			}
		}

		public string UserId
		{
			get { return _userId; }
			set
			{
				_userId = value;
				NotifyPropertyChanged();
			}
		}

		public string UserName
		{
			get { return _userName; }
			set
			{
				_userName = value;
				NotifyPropertyChanged();
			}
		}

		public string Version
		{
			get { return _version; }
			set
			{
				_version = value;
				NotifyPropertyChanged();
			}
		}

		public string WindowsVersion
		{
			get
			{
				return $"{Environment.OSVersion}";
			}
		}

		/// <summary>
		/// Notifies property changed.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Reads each installed NDP subkey and collects its version. Keys ending in "v4" are not
		/// read directly; their children are read instead. The result is the last version collected
		/// in registry enumeration order, which is not necessarily the highest. It returns an empty
		/// string if the NDP key is missing or nothing qualifies.
		/// </summary>
		private static string GetDotNetVersion()
		{
			var ndpKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP");
			if (ndpKey == null)
				return string.Empty;
			
			var versions = new List<Version>();
			foreach (var skn in ndpKey.GetSubKeyNames())
			{
				var skNpd = ndpKey.OpenSubKey(skn);
				if (skNpd.Name.EndsWith("v4"))
				{
					foreach (var sksk in skNpd.GetSubKeyNames())
					{
						var version = GetVersion(skNpd.OpenSubKey(sksk));

						if (version != null)
							versions.Add(version);
					}

					// Skips reading the "v4" key itself, so only its child entries contribute
					// versions.
					continue;
				}

				var version1 = GetVersion(skNpd);

				if (version1 != null)
					versions.Add(version1);
			}

			if (!versions.Any())
				return string.Empty;

			return $"{versions[versions.Count - 1]}";
		}

		private static Version GetVersion(RegistryKey skNpd)
		{
			var install = skNpd.GetValue("Install");
			if (install == null)
				return null;

			// A registry DWORD comes back as a boxed int, so only an Install value of integer 1
			// passes. A string "1" or any other type returns null.
			if (!install.Equals(1))
				return null;

			var versionString = skNpd.GetValue("Version") as string;
			if (versionString != null)
				return ParseVersion(versionString);

			return null;
		}

		/// <summary>
		/// An unparsable version string yields null and is skipped by the caller instead of
		/// aborting the scan.
		/// </summary>
		private static Version ParseVersion(string s)
		{
			try
			{
				return new Version(s);
			}
			catch (FormatException)
			{
				return null;
			}
		}
	}
}
