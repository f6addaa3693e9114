/*
 * Reads procedure text and counts, for each test, how many step numbers its lines carry. A line
 * counts only when its first token is a number such as "3.2", read as test 3, step 2. LoadStepData
 * groups consecutive lines with the same test number into one TestData and puts the valid tests
 * into a single StepsData. The result is null for a missing file or empty text; otherwise it is a
 * list holding at most one StepsData.
 */
using Zaltevik.ProcedureSplitter;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using Selmetra.Calibration.Metcal.Helpers;
namespace Selmetra.Calibration.Metcal.ViewModels
{
	public class StepsLoader
	{
		public List<StepsData> LoadStepDataViaPath(string path)
		{
			// Stays null when the file doesn't exist, so callers get null rather than an empty
			// list.
			List<StepsData> list = null;
			if (File.Exists(path))
			{
				string stepText = File.ReadAllText(path);
				list = LoadStepData(stepText);
			}
			return list;
		}

		public List<StepsData> LoadStepData(string procedureText)
		{
			MCLogger.Log("LoadStepData");

			MCLogger.Log("  procudureText: " + procedureText, LogVerbosity.Debug);

			int testNum;
			int stepnum;
			int prevStepNum = -1;
			int prevTestNum = 0;
			List<StepsData> retval = null;
			try
			{
				if (!string.IsNullOrEmpty(procedureText))
				{
					retval = new List<StepsData>();
					// Only Environment.NewLine separates lines here.
					string[] lines = procedureText.Split(new string[] { Environment.NewLine },
						StringSplitOptions.None);
					MCLogger.Log(string.Format("Lines: {0}", lines.Length), LogVerbosity.Debug);
					StepsData sd = new StepsData();
					TestData td = null;
					for (int ctr = 0; ctr < lines.Length; ctr++)
					{
						if (IsTestLine(lines[ctr], out testNum, out stepnum))
						{
							MCLogger.Log(string.Format("Test line - testnum: {0} stepNum: {1} line: {2}"
								, testNum, stepnum, lines[ctr]), LogVerbosity.Debug);

							if ((prevTestNum != testNum) || (td == null))
							{
								prevStepNum = -1;
								// prevTestNum is 0 before the first test line, so no earlier test
								// is stored then.
								if ((prevTestNum != 0) && ValidTestData(td))
								{
									sd.AddTest(td);
								}
								td = new TestData();
								td.TestNumber = testNum;
								if (prevStepNum != stepnum)
								{
									td.NumSteps++;
									prevStepNum = stepnum;
								}
							}
							else
							{
								MCLogger.Log(string.Format("Non-test line - testnum: {0} stepNum: {1} line: {2}"
									, testNum, stepnum, lines[ctr]), LogVerbosity.Debug);
								// td is non-null here: the branch above creates it whenever it
								// is null.
								if (td.TestNumber <= 0)
								{
									td.TestNumber = testNum;
								}
								// A step is counted whenever the step number differs from the
								// previous test line's, so 1.1, 1.2, 1.1 counts three steps.
								if (prevStepNum != stepnum)
								{
									td.NumSteps++;
									prevStepNum = stepnum;
								}
							}
							prevTestNum = testNum;
						}
						MCLogger.Log(string.Format("ctr: {0} sd.TestsCount: {1}"
								, ctr, sd.TestsCount), LogVerbosity.Debug);
					}
					// Stores the last test, which no later test line closes.
					if (ValidTestData(td))
					{
						sd.AddTest(td);
					}
					if (ValidStepsData(sd))
					{
						retval.Add(sd);
					}
				}
			}
			catch (Exception e)
			{
				// The exception is logged and the list is returned as built so far; since sd is
				// added only at the end, that list is empty.
				MCLogger.Log(e, true);
			}
			MCLogger.Log(string.Format("LoadStepData - Count: {0}", retval?.Count??-1));
			return retval;
		}

		private bool ValidTestData(TestData td)
		{
			bool retval = false;
			if ((td != null) && (td.TestNumber > 0) && (td.NumSteps > 0))
			{
				retval = true;
			}
			MCLogger.Log(string.Format("ValidTestData: {0}", retval), LogVerbosity.Debug);
			return retval;
		}

		private bool ValidStepsData(StepsData sd)
		{
			bool retval = false;
			if (sd != null)
			{
				if (sd.SectionTag != null)
				{
					retval = true;
				}
				else if (sd.TestsCount > 0)
				{
					retval = true;
				}
			}
			MCLogger.Log(string.Format("ValidStepsData: {0}", retval), LogVerbosity.Debug);
			return retval;
		}

		private bool IsTestLine(string line, out int testNum, out int stepNum)
		{
			bool retval = false;
			testNum = 0;
			stepNum = 0;
			double dVal;
			string numStr = ConvertLineToNum(line);
			if (!string.IsNullOrEmpty(numStr))
			{
				// Requires a dot with at least one character after it, so "12" and "12." are not
				// test lines.
				if (numStr.Contains(".") && (numStr.Length > numStr.IndexOf(".") + 1))
				{
					if (double.TryParse(numStr, NumberStyles.Float
						, CultureInfo.InvariantCulture, out dVal))
					{
						retval = true;
						testNum = (int)Math.Truncate(dVal);
						string partAfter = numStr.Split('.')[1];
						// The step is the digits after the dot read as an integer, so "12.03" and
						// "12.3" both give test 12, step 3.
						stepNum = int.Parse(partAfter);
					}
					else
					{
						retval = false;
					}
				}
				else
				{
					retval = false;
				}
			}
			return retval;
		}

		/// <summary>
		/// Returns the first token: leading whitespace is skipped, then digits and dots are kept
		/// until whitespace or any other character. Example: "  12.3abc" gives "12.3"; "Step 1.2"
		/// gives an empty string.
		/// </summary>
		private string ConvertLineToNum(string line)
		{
			StringBuilder sb = new StringBuilder();
			string validValues = "0123456789.";
			foreach (char chr in line)
			{
				if (char.IsWhiteSpace(chr))
				{
					if (sb.Length != 0)
					{
						break;
					}
					continue;
				}
				if (validValues.IndexOf(chr) < 0)
				{
					break;
				}
				sb.Append(chr);
			}
			return sb.ToString();
		}

		private bool IsMatchingLabel(string line, string label)
		{
			bool retval = false;
			if (!string.IsNullOrEmpty(line) && !string.IsNullOrEmpty(label))
			{
				if (TagMap.IsLabelStatement(line))
				{
					string lineLabel = TagMap.GetLabel(line);
					if (!string.IsNullOrEmpty(lineLabel))
					{
						// Both labels are trimmed and compared case-sensitively.
						if (string.Equals(lineLabel.Trim(), label.Trim()))
						{
							retval = true;
						}
					}
				}
			}
			return retval;
		}
	}
}
