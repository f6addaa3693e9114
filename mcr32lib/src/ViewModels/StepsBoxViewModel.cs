/*
 * Keeps a step indicator showing one test at a time. When procedure text is loaded, StepsLoader
 * splits it into sections of tests, and each test becomes a CircularStepBox in a flat list
 * numbered by position from 1. Step-change events then move the current test, marking the test
 * being left as Incomplete unless it already passed or failed, and set the current item's status
 * and step progress. The bound collection holds only the current item and is replaced as that item
 * changes. Empty procedure text resets all counters and lists.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Controls;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Interfaces;
using Metcal.i18n;
using Zaltevik.ProcedureSplitter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    /// <summary>
    /// Steps Box View Model - Circular step box
    /// </summary>
    public class StepsBoxViewModel : PropertyChangedBase, IHandle<EventUpdateStepChange>, IHandle<EventLoadProcedureSteps>
    {
        private IRunTimeEngine _runTimeEngine;
        private int _numSections = 0;
        private int _numTests = 0;
        /// <summary>
        /// 1-based test position, matched against IStepBoxItem.Position; 1 is also the value
        /// restored by ClearAllSteps.
        /// </summary>
        private int _currentTest = 1;
        private int _currentSection = 1;
        private int _currentStepProgress = 0;
        /// <summary>
        /// Every loaded test in load order; this is where look-ups happen.
        /// </summary>
        private List<IStepBoxItem> _listStepData = new List<IStepBoxItem>();
        /// <summary>
        /// The bound collection; it holds at most the one item for the current test.
        /// </summary>
        private ObservableCollection<IStepBoxItem> _listObservableSteps = new ObservableCollection<IStepBoxItem>();

        #region Properties and Accessors
        private int NumSections
        {
            get
            {
                return _numSections;
            }
            set
            {
                _numSections = value;
            }
        }
        private int NumTests
        {
            get
            {
                return _numTests;
            }
            set
            {
                _numTests = value;
            }
        }
        private int CurrentSection
        {
            get
            {
                return _currentSection;
            }
            set
            {
                _currentSection = value;
            }
        }
        private int CurrentTest
        {
            get
            {
                return _currentTest;
            }
            set
            {
                // Out-of-range values are ignored without notice, so stepping past the last test
                // or below 1 leaves the current test unchanged.
                if (value <= _numTests && value > 0)
                {
                    _currentTest = value;
                }
            }
        }
        private int CurrentStepProgress
        {
            get
            {
                return _currentStepProgress;
            }
            set
            {
                _currentStepProgress = value;
            }
        }

        /// <summary>
        /// The Public listhander to the collections of controls that make up the Steps Box.
        /// </summary>
        public ObservableCollection<IStepBoxItem> StepBoxListCollection
        {
            get { return _listObservableSteps; }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="runTimeEngine"></param>
        public StepsBoxViewModel(IRunTimeEngine runTimeEngine)
        {
            _runTimeEngine = runTimeEngine;
        }

        /// <summary>
        /// Event - EventUpdateStepChange Handler
        /// </summary>
        /// <param name="message">message data</param>
        public void Handle(EventUpdateStepChange message)
        {
            // Does nothing until steps have been loaded.
            if (_listStepData != null && _listStepData.Count > 0)
            {
                if (message.TestNum != _currentTest)
                {
                    GotoSpecificTest(message.TestNum);
                }

                // Assigned directly, bypassing the CurrentTest range check, so an out-of-range
                // number is kept; GetTestObj then returns null and SetProgress does nothing.
                _currentTest = message.TestNum;
                _currentStepProgress = message.StepNum;
                SetProgress(_currentStepProgress);
            }
        }
        /// <summary>
        /// Event - EventLoadProcedureSteps Handler
        /// </summary>
        /// <param name="procedureTextMsg"></param>
        public void Handle(EventLoadProcedureSteps procedureTextMsg)
        {
            // An empty or null procedure is the only path that resets the view model.
            if (string.IsNullOrEmpty(procedureTextMsg.ProcedureText))
            {
                ClearAllSteps();
                return;
            }
            else
            {
                StepsLoader loader = new StepsLoader();
                // A non-empty text adds its tests after any already loaded, and positions continue
                // from the current count.
                List<StepsData> lst = loader.LoadStepData(procedureTextMsg.ProcedureText);
                if (lst != null && lst.Count > 0)
                {
                    LoadStepsBox(lst);
                }
            }
            // Marks the current test, 1 after a fresh load, as InProgress and shows it.
            SetCurrentTestInProcess();
        }

        private void SetCurrentTestInProcess()
        {
            IStepBoxItem step = GetCurrentTestObj();
            if (step != null)
            {
                step.Status = TestStatus.InProgress;
                displayCurrentItem(step);
            }
        }

        /// <summary>
        /// Clears the collection and adds one item, so the view is left with only this item.
        /// </summary>
        private void displayCurrentItem(IStepBoxItem stepBoxItem)
        {
            _listObservableSteps.Clear();
            _listObservableSteps.Add(stepBoxItem);
        }

        private void updateCurrentItem(IStepBoxItem stepBoxItem)
        {
            // Index 0 must already exist, so displayCurrentItem has to run first; assigning even
            // the same object raises a Replace change, which makes the view redraw it.
            _listObservableSteps[0] = stepBoxItem;
        }

        private void GotoSpecificTest(int newTestNum)
        {
            // Numbers outside 1.._numTests are ignored entirely, so neither the old test's status
            // nor the current number changes.
            if (newTestNum > 0 && newTestNum <= _numTests)
            {
                IStepBoxItem step = GetTestObj(_currentTest);
                if (step != null)
                {
                    // A finished result is kept; any other state becomes Incomplete because the
                    // test is being left before it ended.
                    if ((step.Status != TestStatus.Passed) &&
                         (step.Status != TestStatus.Failed))
                        step.Status = TestStatus.Incomplete;

                    displayCurrentItem(step);
                }

                _currentTest = newTestNum;
            }
        }

        /// <summary>
        /// Marks the current test Incomplete and advances, then GotoSpecificTest shows the test
        /// that is now current, marking it Incomplete too unless it passed or failed.
        /// </summary>
        private void GotoNextTest()
        {
            IStepBoxItem step = GetCurrentTestObj();

            if (step != null)
            {
                step.Status = TestStatus.Incomplete;
                displayCurrentItem(step);
                CurrentTest = CurrentTest + 1;
            }

            GotoSpecificTest(CurrentTest);
        }

        /// <summary>
        /// Mirror of GotoNextTest; at test 1 it stays on test 1.
        /// </summary>
        private void GotoPrevTest()
        {
            IStepBoxItem step = GetCurrentTestObj();

            if (step != null)
            {
                step.Status = TestStatus.Incomplete;
                displayCurrentItem(step);
                if (CurrentTest > 1)
                {
                    CurrentTest = CurrentTest - 1;
                }
            }

            GotoSpecificTest(CurrentTest);
        }
        /// <summary>
        /// Records the step number on the current item and sets it InProgress, then replaces the
        /// displayed item so the view picks up the change.
        /// </summary>
        private void SetProgress(int ProgressStep)
        {
            IStepBoxItem step = GetCurrentTestObj();

            if (step != null)
            {
                CurrentStepProgress = ProgressStep;
                step.Status = TestStatus.InProgress;
                step.CurrentProgress = ProgressStep;
                updateCurrentItem(step);
            }
        }

        /// <summary>
        /// Restores the same starting values the fields are declared with.
        /// </summary>
        private void ClearAllSteps()
        {
            _listObservableSteps.Clear();
            _listStepData.Clear();
            _numTests = 0;
            _currentTest = 1;
            _numSections = 0;
            _currentSection = 1;
            _currentStepProgress = 0;
        }
        /// <summary>
        /// Get test object
        /// </summary>
        /// <param name="testNum">test number</param>
        /// <returns>test object</returns>
        private IStepBoxItem GetTestObj(int testNum)
        {
            IStepBoxItem stepBoxItem = null;
            int idx;
            bool found = false;

            // Tests are stored in position order, so the search starts at testNum - 1; testNum 3
            // reads index 2, whose Position is 3.
            idx = testNum - 1;
            if (idx >= 0 && idx < _listStepData.Count)
            {
                stepBoxItem = _listStepData[idx];

                // Scans forward until Position matches, and gives null if the list ends first or
                // testNum is out of range.
                while (stepBoxItem == null || !found)
                {
                    if (stepBoxItem != null && stepBoxItem.Position == testNum)
                    {
                        found = true;
                        break;
                    }

                    idx = idx + 1;
                    if (idx >= _listStepData.Count)
                        break;

                    stepBoxItem = _listStepData[idx];

                }

                if (!found)
                {
                    stepBoxItem = null;
                }
            }
            return stepBoxItem;
        }
        /// <summary>
        /// Get the current test object
        /// </summary>
        /// <returns></returns>
        private IStepBoxItem GetCurrentTestObj()
        {
            return GetTestObj(_currentTest);
        }

        /// <summary>
        /// Same as GetTestObj for any test number.
        /// </summary>
        private IStepBoxItem GetATestObj(int testNum)
        {
            return GetTestObj(testNum);
        }
        /// <summary>
        /// Add tests for steps box
        /// </summary>
        /// <param name="td">test data</param>
        private void AddStepsTest(TestData td)
        {
            IStepBoxItem cstepBox;

            // The running count becomes the item's 1-based Position below.
            NumTests = NumTests + 1;
            cstepBox = new CircularStepBox();
            cstepBox.Status = td.Status;
            // A missing number (0 or below) is replaced by the running count and written back into
            // the caller's TestData; a name of "Test" with number 4 becomes "Test 4".
            if (td.TestNumber <= 0)
            {
                td.TestNumber = NumTests;
            }
            cstepBox.TestName = td.TestName + " " + td.TestNumber;
            cstepBox.NumSteps = td.NumSteps;
            cstepBox.Position = NumTests;
            _listStepData.Add(cstepBox);

        }
        /// <summary>
        /// Load steps box
        /// </summary>
        /// <param name="lst">list of proceedure</param>
        private void LoadStepsBox(List<StepsData> lst)
        {
            if (lst != null)
            {
                foreach (StepsData ssp in lst)
                {
                    // Flattens sections into one list: tests of the first section come first, then
                    // the next section's, in order.
                    for (int k = 0; k < ssp.TestsCount; k++)
                    {
                        AddStepsTest(ssp.GetTest(k));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Test data class
    /// </summary>
    public class TestData
    {
        /// <summary>
        /// The default name is whatever L.Instance.__ returns for "Test".
        /// </summary>
        private string _testName = L.Instance.__("Test");
        private TestStatus _testStatus;
        private int _testNumber;
        private int _numSteps;

        /// <summary>
        /// Test name
        /// </summary>
        public string TestName
        {
            get
            {
                return _testName;
            }
            set
            {
                _testName = value;
            }
        }
        /// <summary>
        /// Status
        /// </summary>
        public TestStatus Status
        {
            get
            {
                return _testStatus;
            }
            set
            {
                _testStatus = value;
            }
        }
        /// <summary>
        /// Test number
        /// </summary>
        public int TestNumber
        {
            get
            {
                return _testNumber;
            }
            set
            {
                _testNumber = value;
            }
        }
        /// <summary>
        /// Number of steps
        /// </summary>
        public int NumSteps
        {
            get
            {
                return _numSteps;
            }
            set
            {
                _numSteps = value;
            }
        }
    }
    /// <summary>
    /// Steps Data class
    /// </summary>
    public class StepsData
    {
        private Tag _sectionTag;
        /// <summary>
        /// Created in the constructor, so TestsCount and the other members never meet a null list.
        /// </summary>
        private List<TestData> _lstTests;
        /// <summary>
        /// Section tag
        /// </summary>
        public Tag SectionTag
        {
            get
            {
                return _sectionTag;
            }
            set
            {
                _sectionTag = value;
            }
        }
        /// <summary>
        /// Tests count
        /// </summary>
        public int TestsCount
        {
            get
            {
                return _lstTests.Count;
            }
        }
        /// <summary>
        /// Add test to a step
        /// </summary>
        /// <param name="td">test data</param>
        public void AddTest(TestData td)
        {
            _lstTests.Add(td);
        }
        /// <summary>
        /// Get test from list of tests
        /// </summary>
        /// <param name="idx">index</param>
        /// <returns>test data</returns>
        public TestData GetTest(int idx)
        {
            TestData td = null;

            // An out-of-range index returns null rather than throwing.
            if (idx >= 0 && idx < _lstTests.Count)
            {
                td = _lstTests[idx];
            }

            return td;
        }
        /// <summary>
        /// Clear the list of tests
        /// </summary>
        public void ClearTests()
        {
            _lstTests.Clear();
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        public StepsData()
        {
            _lstTests = new List<TestData>();
        }
    }
}
