using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Selmetra.Metcal.Editor.PackageUtilities
{
	/// <summary>
	/// Class for parsing an .mc file.
	/// This class expects an open Metcal file to follow the open procedure file structure.  If it does not follow
	/// the rule, this class may not be able to extract any info.
	/// </summary>
	public class McFileInfo
	{
		private int currentLineNumber;
		private string[] lines;

		/// <summary>
		/// A dictionary of manufacturer names that the procedure testsets and instruments refer to.
		/// </summary>
		private IDictionary<string, string> manfDict;

		/// <summary>
		/// The opened .mc file information.
		/// </summary>
		public FileInfo FileInfo { get; private set; }

		/// <summary>
		/// The calibration interval of this procedure.
		/// </summary>
		public string Interval { get; private set; }

		/// <summary>
		/// Type of this procedure (i.e. verification or adjustment)
		/// </summary>
		public string ProcedureType { get; private set; }

		/// <summary>
		/// Remote interface for automated commands (e.g. RS232, IEEE)
		/// </summary>
		public string RemoteInterface { get; private set; }

		/// <summary>
		/// Date information in the file header.
		/// </summary>
		public string Date { get; private set; }

		/// <summary>
		/// Author information in the file header.
		/// </summary>
		public string Author { get; private set; }

		/// <summary>
		/// Revision information in the file header.
		/// </summary>
		public string Revision { get; private set; }

		/// <summary>
		/// Adjustment threshold information in the file header.
		/// </summary>
		public string AdjustmentThreshold { get; private set; }

		/// <summary>
		/// Number of tests information in the file header.
		/// </summary>
		public string NumberOfTests { get; private set; }

		/// <summary>
		/// Number of lines information in the file header.
		/// </summary>
		public string NumberOfLines { get; private set; }

		/// <summary>
		/// Running time comments in the file header and file body.
		/// </summary>
		public string RunningTime { get; private set; }

		/// <summary>
		/// Model information from the "Tested with" comment block within the file header.
		/// </summary>
		public string TestedWithModel { get; private set; }

		/// <summary>
		/// Options information from the "Tested with" comment block within the file header.
		/// </summary>
		public string TestedWithOptions { get; private set; }

		/// <summary>
		/// Serial number information from the "Tested with" comment block within the file header.
		/// </summary>
		public string TestedWithSerialNum { get; private set; }

		/// <summary>
		/// Firmware information from the "Tested with" comment block within the file header.
		/// </summary>
		public string TestedWithFirmware { get; private set; }

		/// <summary>
		/// Lists all header comments.
		/// </summary>
		public string GeneralInfo { get; private set; }

		/// <summary>
		/// Lists all instruments that were used and bundled this procedure.
		/// </summary>
		public IList<DeviceInfo> UutInfo { get; private set; }

		/// <summary>
		/// A set of unique instrument names specified in this procedure file.
		/// </summary>
		public HashSet<string> InstrumentLines { get; private set; }

		/// <summary>
		/// A set unique testset names specified in this procedure file
		/// </summary>
		public HashSet<string> Uuts { get; private set; }

		/// <summary>
		/// A set of unique automated references specified in this procedure file.
		/// </summary>
		public HashSet<string> AutomatedReferences { get; private set; }

		/// <summary>
		/// A set of unique manual references specified in this procedure file.
		/// </summary>
		public HashSet<string> ManualReferences { get; private set; }

		/// <summary>
		/// A set of unique subprocedure calls specified in this procedure file.
		/// </summary>
		public HashSet<string> SubCalls { get; private set; }

		/// <summary>
		/// A set of unique image calls specified in this procedure file.
		/// </summary>
		public HashSet<string> PicCalls { get; private set; }

		/// <summary>
		/// A set of unique DOS calls specified in this procedure file.
		/// </summary>
		public HashSet<string> DosCalls { get; private set; }

		/// <summary>
		/// Initializes a new instance of McFileInfo by specifying a file name of the file.
		/// </summary>
		/// <param name="fileName">The name of the file to be opened and parsed.</param>
		/// <exception cref="System.ArgumentNullException">Thrown when File name is null or empty.</exception>
		/// <exception cref="System.ArgumentException">Thrown when File does not exist.</exception>
		public McFileInfo(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException("Filename is null or empty");
			}
			if (!File.Exists(fileName))
			{
				throw new ArgumentException("File " + fileName + " does not exist");
			}

			FileInfo = new FileInfo(fileName);

			// Init must run before parsing because the parsers add to the collections it creates.
			Init();

			lines = ReadAllLines(FileInfo.FullName);
			if (IsMetcalProcedure())
			{
				ParseFile();
			}
		}

		/// <summary>
		/// Initializes a new instance of McFileInfo by specifying a file name of the file and a dictionary of manufacturer
		/// aliases.
		/// </summary>
		/// <param name="fileName">The name of the file to be opened and parsed.</param>
		/// <param name="manufacturers">The manufacturer alias dictionary used to help determine the manufacturer of the
		/// instrument that was used to create this procedure file.</param>
		/// <exception cref="System.ArgumentNullException">Thrown when File name is null or empty.</exception>
		/// <exception cref="System.ArgumentException">Thrown when File does not exist.</exception>
		public McFileInfo(string fileName, IDictionary<string, string> manufacturers)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException("Filename is null or empty");
			}
			if (!File.Exists(fileName))
			{
				throw new ArgumentException("File " + fileName + " does not exist");
			}
			FileInfo = new FileInfo(fileName);
			// A null dictionary is allowed; UutInfo then stays empty while Uuts is still filled.
			manfDict = manufacturers;

			Init();

			lines = ReadAllLines(FileInfo.FullName);
			if (IsMetcalProcedure())
			{
				ParseFile();
			}
		}

		/// <summary>
		/// Initializes a new instance of McFileInfo by specifying a FileInfo of the file.
		/// </summary>
		/// <param name="fileInfo">The FileInfo of the file to be opened and parsed.</param>
		/// <exception cref="System.ArgumentNullException">Thrown when File name is null or empty.</exception>
		/// <exception cref="System.ArgumentException">Thrown when File does not exist.</exception>
		public McFileInfo(FileInfo fileInfo)
		{
			if (fileInfo == null)
			{
				throw new ArgumentNullException("FileInfo is null");
			}
			if (!fileInfo.Exists)
			{
				throw new ArgumentException("FileInfo does not exist");
			}
			FileInfo = fileInfo;

			Init();

			lines = ReadAllLines(FileInfo.FullName);
			if (IsMetcalProcedure())
			{
				ParseFile();
			}
		}

		/// <summary>
		/// Initializes a new instance of McFileInfo by specifying a FileInfo of the file and a dictionary
		/// of manufacturer aliases.
		/// </summary>
		/// <param name="fileInfo">The FileInfo of the file to be opened and parsed.</param>
		/// <param name="manufacturers">The manufacturer alias dictionary used to help determine the manufacturer of the
		/// instrument that was used to create this procedure file.</param>
		/// <exception cref="System.ArgumentNullException">Thrown when File name is null or empty.</exception>
		/// <exception cref="System.ArgumentException">Thrown when File does not exist.</exception>
		public McFileInfo(FileInfo fileInfo, IDictionary<string, string> manufacturers)
		{
			if (fileInfo == null)
			{
				throw new ArgumentNullException("FileInfo is null");
			}
			if (!fileInfo.Exists)
			{
				throw new ArgumentException("FileInfo does not exist");
			}
			manfDict = manufacturers;
			FileInfo = fileInfo;

			Init();

			lines = ReadAllLines(FileInfo.FullName);
			if (IsMetcalProcedure())
			{
				ParseFile();
			}
		}

		/// <summary>
		/// Initializes a new instance of McFileInfo by specifying an array of strings which are the lines of a .mc file.
		/// </summary>
		/// <param name="procLines">An array of all the lines inside an .mc file.</param>
		public McFileInfo(string[] procLines)
		{
			Init();

			// The array is used as given, not copied; null or fewer than 3 lines leaves every
			// property at its Init default.
			lines = procLines;
			if(IsMetcalProcedure())
			{
				ParseFile();
			}
		}

		/// <summary>
		/// Initializes a new instance of McFileInfo by specifying an array of strings which are the lines of a .mc file, and a dictionary
		/// of manufacturer aliases.
		/// </summary>
		/// <param name="procLines">An array of all the lines inside an .mc file.</param>
		/// <param name="manufacturers">The manufacturer alias dictionary used to help determine the manufacturer of the
		/// instrument that was used to create this procedure file.</param>
		public McFileInfo(string[] procLines, IDictionary<string, string> manufacturers)
		{
			manfDict = manufacturers;
			Init();

			lines = procLines;
			if(IsMetcalProcedure())
			{
				ParseFile();
			}
		}

		/// <summary>
		/// Sets all values to its default values, usually empty collections and empty string.
		/// </summary>
		private void Init()
		{
			// Collections.
			UutInfo = new List<DeviceInfo>();
			InstrumentLines = new HashSet<string>();
			Uuts = new HashSet<string>();
			AutomatedReferences = new HashSet<string>();
			ManualReferences = new HashSet<string>();
			SubCalls = new HashSet<string>();
			PicCalls = new HashSet<string>();
			DosCalls = new HashSet<string>();

			// Info.
			Interval = "";
			ProcedureType = "";
			RemoteInterface = "";
			Date = "";
			Author = "";
			Revision = "";
			AdjustmentThreshold = "";
			NumberOfTests = "";
			NumberOfLines = "";
			RunningTime = "";
			TestedWithModel = "";
			TestedWithOptions = "";
			TestedWithSerialNum = "";
			TestedWithFirmware = "";
			GeneralInfo = "";
		}

		/// <summary>
		/// Check if this procedure contains "INSTRUMENT"
		/// </summary>
		/// <returns>True if an instrument line is detected. False otherwise.</returns>
		public bool IsMetcalProcedure()
		{
			try
			{
				if (lines == null || lines.Length < 3)
				{
					return false;
				}
				// Only the third line is checked; a file whose INSTRUMENT: line is elsewhere is
				// not parsed, and every property keeps its Init default.
				if (lines[2].Contains("INSTRUMENT:"))
				{
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
			return false;
		}

		/// <summary>
		/// Parse all lines in this .mc file.
		/// </summary>
		private void ParseFile()
		{
			// Unreachable from the constructors, since IsMetcalProcedure already requires at least
			// 3 lines.
			if (lines == null || lines.Length < 2)
			{
				return;
			}

			currentLineNumber = 0;
			while(currentLineNumber < lines.Length)
			{
				string tline = lines[currentLineNumber];

				if(string.IsNullOrEmpty(tline))
				{
					currentLineNumber++;
					continue;
				}

				if(IsCommentLine(tline))
				{
					// "#@" lines feed GeneralInfo; other comment lines are only checked for the
					// "tested using" block start.
					if(tline.StartsWith("#@"))
					{
						string generaltline = tline.Replace("#@", "").Trim();
						GeneralInfo += generaltline + Environment.NewLine;
						// The check uses the raw line and is case sensitive, so "Run time" is not
						// matched.
						if(tline.Contains("run time"))
						{
							ParseRunningTime(tline);
						}
					}
					else if(tline.Contains("tested using"))
					{
						ParseTestedUsing();
					}
					// Else, ignore this line.
				}
				else if(IsStepLine(tline))
				{
					// Get the command string (2nd element from a split list of this line).
					string[] stepTokens = tline.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					string commandString = stepTokens.Length > 1 ? stepTokens[1] : string.Empty;
					// Contains, not equality, so any command whose name includes "CALL", "PIC" or
					// "DOS" is routed here, checked in that order.
					if(commandString.Contains("CALL"))
					{
						ParseCallStatement(tline);
					}
					else if(commandString.Contains("PIC"))
					{
						ParsePicStatement(tline);
					}
					else if(commandString.Contains("DOS"))
					{
						ParseDosStatement(tline);
					}
					// Else, ignore this line.
				}
				else if(tline.Contains("INSTRUMENT:"))
				{
					ParseInstrumentLine(tline);
				}
				else if(tline.Contains("DATE:"))
				{
					Date = ParseHeaderLine(tline);
				}
				else if(tline.Contains("AUTHOR:"))
				{
					Author = ParseHeaderLine(tline);
				}
				else if(tline.Contains("REVISION:"))
				{
					Revision = ParseRevisionLine(tline);
				}
				else if(tline.Contains("ADJUSTMENT THRESHOLD:"))
				{
					AdjustmentThreshold = ParseHeaderLine(tline);
				}
				else if(tline.Contains("NUMBER OF TESTS:"))
				{
					NumberOfTests = ParseHeaderLine(tline);
				}
				else if(tline.Contains("NUMBER OF LINES:"))
				{
					NumberOfLines = ParseHeaderLine(tline);
				}
				else if(tline.Contains("CONFIGURATION:"))
				{
					// ParseHeaderLine can return null, which the set stores like any other value.
					AutomatedReferences.Add(ParseHeaderLine(tline));
				}
				else if(tline.Contains("STANDARD:"))
				{
					ManualReferences.Add(ParseHeaderLine(tline));
				}

				// Helper parsers move currentLineNumber forward and step back one, relying on this
				// increment to move past their last line.
				currentLineNumber++;
			}
		}

		/// <summary>
		/// Checks to see if the line is a comment by checking to see whether the line starts with a # or a ';'.
		/// We do expect an empty in front of the character, but we will not account for that.
		/// </summary>
		/// <param name="line">The string to be evaluated.</param>
		/// <returns>Returns true if the line is a commnet.</returns>
		private bool IsCommentLine(string line)
		{
			#region Comment styles
			//;#;									Standard comment block
			//											Used for clarifications

			//;#############################
			// Initialize description
			//#############################
			//											Used for major comment blocks

			//#;On the 8508 Control panel, press SHIFT then INFO (1st V DC)			Follow-up comment, something that follows immediate
			//#;Turn calibrator OPERATE ON										Used when regular comment block does not apply

			//###############################################
			//#  *****  General Setup  *****  #
			//###############################################					Used for creating boxes
			//#  A procedure is running for Serial Micro-Select Routing with 	Used for announcing what is being run.  Usually
			//#  Compensation measurement for 1750A, 5820A, Model 307,			used inside .cmp files
			//#  225A, 700A.													Lame continuation

			//#############################################################
			//#
			//# CONFIDENTIAL                                                    Also used for announcing procedure being run
			//#																but with a box around it.
			//#############################################################
			#endregion

			// Comment styles that we are interested in knowing are @, # or ;.  We should look at the first character
			// as there are comments for clarification or follow-ups.

			if(line.StartsWith("#") || line.StartsWith(";"))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks to see if the line is a step line.  A step line starts with a step number.
		/// </summary>
		/// <param name="line">The string to be evaluated.</param>
		/// <returns>Returns true if the line is a step line.</returns>
		private bool IsStepLine(string line)
		{
			// A step line starts with a number.  At this point, we know that the string is not null
			// or empty.
			try
			{
				double tStepNumber;
				// Any leading token that parses as a number under the invariant culture, including
				// "1.2" or "-3", marks a step line; NumberStyles.Any also accepts forms such as
				// thousands separators and currency symbols.
				return double.TryParse(line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0],
					NumberStyles.Any, CultureInfo.InvariantCulture, out tStepNumber);
			}
			catch(Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Returns the step number using the supplied string that denotes a step line.
		/// Returns -1 if the number could not be retrieved.
		/// </summary>
		/// <param name="line">The string to be evaluated.</param>
		private double getStepNumber(string line)
		{
			try
			{
				double tStepNumber;
				NumberStyles tStyle = NumberStyles.Any;

				if(double.TryParse(line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0], tStyle, CultureInfo.InvariantCulture, out tStepNumber))
				{
					return tStepNumber;
				}
			}
			catch(Exception)
			{
			}
			return -1;
		}

		/// <summary>
		/// Parse a line with "INSTRUMENT:" in front.
		/// </summary>
		/// <param name="line"></param>
		private void ParseInstrumentLine(string line)
		{
			try
			{
				// The split should yield an instrument line after the "INSTRUMENT:" text.
				// e.g. INSTRUMENT:MFS4510: (1Y)  Multi Function Standard - Mainframe  or
				// INSTRUMENT:MFS4510:5022: (1Y)  Source Module
				string instrumentLine = line.Split(new char[] { ':' }, 2)[1].Trim();
				if(string.IsNullOrWhiteSpace(instrumentLine))
				{
					// null or whitespace
					return;
				}
				InstrumentLines.Add(instrumentLine);

				// Parse interval, remote interface and Uut.
				if(instrumentLine.Contains(":"))
				{
					// This line should still have UUT: type construct.
					string[] x = instrumentLine.Split(new char[] { ':' }, 2);
					string partNumber = x[0].Trim();
					Uuts.Add(partNumber);

					// Parse this UUT for the manufacturer name.
					DeviceInfo devInfo = ParseDeviceInfo(partNumber);
					if(devInfo != null)
					{
						UutInfo.Add(devInfo);
					}
					// Assign the remaining string to the instrument line (not present in this line, but we need it next!)
					instrumentLine = x[1];
				}
				// If interval is not set...
				if(string.IsNullOrEmpty(Interval) && instrumentLine.Contains("("))
				{
					// Check for the Interval.
					int openFirst = instrumentLine.IndexOf("(");
					int closeFirst = instrumentLine.IndexOf(")");
					if((openFirst != -1) && (closeFirst != -1))
					{
						// The slice keeps only the text between the first "(" and ")"; e.g. "(1Y)"
						// at index 0 and 3 gives length 2 and Interval "1Y". A ")" before the "("
						// makes the length negative, Substring throws, and the catch below drops
						// the rest of this line's parsing.
						int length = ((closeFirst + 1) - openFirst) - 2;
						Interval = instrumentLine.Substring(openFirst + 1, length);
					}
				}

				// If procedure type is not set...
				if(string.IsNullOrEmpty(ProcedureType))
				{
					// Check for procedure type (ADJ or VER).
					if(instrumentLine.Contains("ADJ"))
					{
						ProcedureType = "Adjustment";
					}
					else if(instrumentLine.Contains("VER"))
					{
						ProcedureType = "Verification";
					}
				}

				// If remote interface is not set...
				if(string.IsNullOrEmpty(RemoteInterface))
				{
					// Check for RS-232, IEEE, or VISA.
					if(instrumentLine.Contains("RS-232") || instrumentLine.Contains("RS232"))
					{
						RemoteInterface = "RS-232";
					}
					else if(instrumentLine.Contains("IEEE"))
					{
						RemoteInterface = "IEEE";
					}
					else if(instrumentLine.Contains("VISA"))
					{
						RemoteInterface = "VISA";
					}
				}
			}
			catch(Exception)
			{
				// Do not do anything.  Just bail!
			}
		}

		/// <summary>
		/// The name of the device will contain the actual manufacturer name in it.
		/// There is a parser that tries to remove the manufacturer names.  However, a lot of the manufacturer names can be shortened or removed.  Because of this,
		/// a procedure file may store only a shortened form of the full manufacturer name.
		/// </summary>
		/// <param name="uutString">The input string that represents a uut.</param>
		/// <returns>Manufacturer name upon completion.</returns>
		private DeviceInfo ParseDeviceInfo(string uutString)
		{
			if(manfDict != null)
			{
				foreach(string manufKey in manfDict.Keys)
				{
					// Convert the model and the key to lowercase only for comparison purposes.
					string key = manufKey.ToLower();
					string uut = uutString.ToLower();
					// I want to know if this key is in the uut.  Note that we also need the
					// whitespace.
					if(uut.Contains(key + " "))
					{
						// We get the manufacturer and we already have the model.
						string manuf = manfDict[manufKey];
						// IndexOf finds the first occurrence of the key, which may come before the
						// occurrence followed by a space; that earlier text is then what gets
						// removed.
						int ind = uut.IndexOf(key);
						int len = key.Length;
						// Removal is done on the original string so the model keeps its case; the
						// index is valid because ToLower keeps the length here.
						string model = uutString.Remove(ind, len).Trim();
						return new DeviceInfo(manuf, model);
					}
				}
			}
			
			return null;
		}

		/// <summary>
		/// Parse a line other than the "Instrument" and return the rest of
		/// the string that can be used to put in corresponding fields.
		/// e.g.  Line: "REPORT NUMBER: MPR 35480"  will return "MPR 35480"
		/// </summary>
		/// <param name="line">A line in this .mc file.</param>
		/// <returns>The text that is expected upon parsing the line, or null</returns>
		private string ParseHeaderLine(string line)
		{
			string header = null;
			try
			{
				// A header line is written in this fashion --
				// <header name>: <rest of the string>
				header = (line.Split(new char[] { ':' }, 2)[1]).Trim();
			}
			catch(Exception)
			{
			}
			return header;
		}

		private string ParseRevisionLine(string line)
		{
			string revision = null;
			try
			{
				revision = ParseHeaderLine(line);
				// Strips "$Revision:" and "$" markers, e.g. "$Revision: 12 $" becomes "12". The
				// null returned for a missing value throws here and is caught, so Revision becomes
				// null.
				revision = revision.Replace("$Revision:", "").Replace("$", "").Trim();
			}
			catch(Exception)
			{
			}
			return revision;
		}

		/// <summary>
		/// Parse the line of comment that indicates running time that is in the first line of the header and in the comment block.
		/// Old .mc files have this information only in the header.
		/// New .mc files have this information not only in the header, but also within the comment block space right after the
		/// license statement.  Because of this, we will multiple run time entries.  We should only record one of them as they all
		/// represent the same thing.
		/// </summary>
		/// <param name="firstLine">The first line of the run time comments.</param>
		private void ParseRunningTime(string firstLine)
		{
			string currentLine = firstLine;
			try
			{
				while(currentLine.StartsWith("#@"))
				{
					// Each later "#@" block that mentions "run time" appends again, so RunningTime
					// grows with every such block and the pieces are joined with no separator.
					RunningTime += currentLine.Replace("#@", "").Trim();
					currentLineNumber++;
					// Running off the end of the array throws, the catch swallows it, and
					// currentLineNumber is left past the end, so ParseFile's loop then exits.
					currentLine = lines[currentLineNumber];
				}
				// The loop stops on the first line that is not "#@", so stepping back one leaves
				// ParseFile's own increment to land on that line instead of skipping it. The run
				// time lines are also added to RunningTime here but never to GeneralInfo.
				currentLineNumber--;
			}
			catch(Exception)
			{
			}
		}

		private void ParseTestedUsing()
		{
			try
			{
				currentLineNumber++;
				// Starts reading on the line after the "tested using" comment; one blank line
				// between them is skipped, a second ends the block at once.
				string testLine = lines[currentLineNumber];
				testLine = testLine.Replace("#", "").Trim();
				if(string.IsNullOrWhiteSpace(testLine))
				{
					currentLineNumber++;
					testLine = lines[currentLineNumber];
					testLine = testLine.Replace("#", "").Trim();
				}
				while(!string.IsNullOrWhiteSpace(testLine))
				{
					if(testLine.Contains("Model"))
					{
						// A field line with no ':' throws here and the catch ends the whole block,
						// leaving currentLineNumber on that line.
						TestedWithModel = testLine.Split(new char[] { ':' })[1].Trim();
					}
					else if(testLine.Contains("Serial"))
					{
						TestedWithSerialNum = testLine.Split(new char[] { ':' })[1].Trim();
					}
					else if(testLine.Contains("Options"))
					{
						TestedWithOptions = testLine.Split(new char[] { ':' })[1].Trim();
					}
					else if(testLine.Contains("Firmware"))
					{
						TestedWithFirmware = testLine.Split(new char[] { ':' })[1].Trim();
					}
					currentLineNumber++;
					testLine = lines[currentLineNumber];
					testLine = testLine.Replace("#", "").Trim();
				}
				// Steps back so ParseFile's increment lands on the first blank line after the
				// block rather than past it.
				currentLineNumber--;
			}
			catch(Exception)
			{
			}
		}

		private void ParseCallStatement(string line)
		{
			try
			{
				string[] tokens = line.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				// The split is capped at 3 parts so the called name keeps any spaces it contains;
				// tokens are step number, command, name.
				SubCalls.Add(tokens[2]);
			}
			catch(Exception)
			{
			}
		}

		private void ParsePicStatement(string line)
		{
			try
			{
				string[] tokens = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				string picName = tokens[2];
				// "[v" marks a PIC whose name is not on this line, so nothing is recorded and the
				// continuation lines are left for ParseFile to read.
				if(picName.ToLower().StartsWith("[v"))
				{
					// no need to skip 3rd element as that will not have the name of the pic file,
					// it will be on the next line.
					return;
				}
				if(picName.ToLower().StartsWith("-s"))
				{
					// This is an image control not a name, skip it as this part
					// belongs to PDF and not the shape display for .mc files.
					picName = line.Split(new char[] { ':' })[1];
				}
				else
				{
					PicCalls.Add(picName);
				}

				// Skip the continuation lines that belong to the same step.
				string firstToken = tokens[0];
				string token0 = firstToken;
				// Continuation lines share the first token (the step number) with the PIC line;
				// they are consumed so their text is not read as new statements.
				while(token0 == firstToken)
				{
					currentLineNumber++;
					string testLine = lines[currentLineNumber];
					if(string.IsNullOrWhiteSpace(testLine))
					{
						// A blank line ends the step; stepping back lets ParseFile skip it itself.
						currentLineNumber--;
						// Not a valid file name.
						return;
					}
					tokens = testLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					token0 = tokens[0];
				}
				currentLineNumber--;
			}
			catch(Exception)
			{
			}
		}

		private void ParseDosStatement(string line)
		{
			// Command may contain full path.  We will extract the command name and ignore the rest.
			try
			{
				string tline = line.ToLower().Trim();
				string[] tokens = tline.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				// The line is lowercased first, so DosCalls entries are always lowercase and the
				// option and [sN] removals below match only lowercase text.
				tline = tokens[2];

				// Check for parameters.
				if(tline.Contains("-"))
				{
					// These are plain substring replaces, so "-n" is removed anywhere in the text,
					// including inside a path or name.
					tline = tline.Replace("-n", string.Empty);
					tline = tline.Replace("-a", string.Empty);
					tline = tline.Replace("-x", string.Empty);
					tline = tline.Replace("-i", string.Empty);
					tline = tline.Replace("-b", string.Empty);
					tline = tline.Replace("-w", string.Empty);
					tline = tline.Replace("-u", string.Empty);
				}

				// We need to remove the [s1] values [s20] etc... values
				for(int i = 1; i < 21; i++)
				{
					// Removes only [s1] through [s20]; higher numbers stay and may become the
					// recorded word.
					tline = tline.Replace("[s" + i + "]", string.Empty).Trim();
				}

				// Keep only the first word.
				if(tline.Contains(" "))
				{
					// After removal the command may keep a path; only the text up to the first
					// space is recorded.
					tline = tline.Substring(0, tline.IndexOf(" ")).Trim();
				}
				DosCalls.Add(tline);
			}
			catch(Exception)
			{
			}
		}

		private string[] ReadAllLines(string fileName)
		{
			// Could be over 100 lines.
			IList<string> lineStorage = new List<string>();

			try
			{
				// Uses the system ANSI code page unless a byte order mark says otherwise. Read
				// errors are swallowed, so a file that cannot be read gives no lines and is
				// treated as not a procedure.
				using(StreamReader streamReader = new StreamReader(fileName, System.Text.Encoding.Default, true))
				{
					string line;
					while((line = streamReader.ReadLine()) != null)
					{
						// Add the line to the collection.
						lineStorage.Add(line);
					}
				}
			}
			catch(Exception)
			{
			}

			return lineStorage.ToArray();
		}
	}
}
