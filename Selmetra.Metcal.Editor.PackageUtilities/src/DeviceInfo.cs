namespace Selmetra.Metcal.Editor.PackageUtilities
{
	/// <summary>
	/// Device information class.
	/// </summary>
	public class DeviceInfo
	{
		/// <summary>
		/// Initializes a new instance of DeviceInfo.
		/// </summary>
		/// <param name="manufacturer"></param>
		/// <param name="model"></param>
		public DeviceInfo(string manufacturer, string model)
		{
			// Values are stored as given; ParseDeviceInfo passes the dictionary value, which may
			// be null.
			Manufacturer = manufacturer;
			Model = model;
		}

		/// <summary>
		/// The manufacturer of the device.
		/// </summary>
		public string Manufacturer { get; private set; }

		/// <summary>
		/// The model number of the device.
		/// </summary>
		public string Model { get; private set; }
	}
}
