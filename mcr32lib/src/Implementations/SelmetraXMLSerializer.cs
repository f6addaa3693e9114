using System.Xml;

using Selmetra.Calibration.Metcal;

namespace Selmetra.Calibration.Metcal.Implementations
{
	/// <summary>
	/// Implementation that the algorithm independent calibration engine uses to read and write its data.
	/// </summary>
	public class SelmetraXMLSerializer : IXMLSerializable
	{
		/// <summary>
		/// Saves common calibration engine data to a file
		/// </summary>
		/// <param name="document">Document that you are writing</param>
		/// <param name="path">The file to write out to</param>
		public void Save(XmlDocument document, string path)
		{
			// Overwrites the file at path; I/O and XML errors reach the caller.
			document.Save(path);
		}


		/// <summary>
		/// Loads common calibration engine data from a file
		/// </summary>
		///<param name="document">Document that needs to read from the file</param>
		/// <param name="path">The file to read from</param>
		public void Load(XmlDocument document, string path)
		{
			// Replaces the document's current content with the file's; a missing file or bad XML
			// throws to the caller.
			document.Load(path);
		}
	}
}
