/*
 * Shows one test's progress in a queue as a circular progress bar together with the test name. The
 * caller sets NumSteps and then feeds step numbers into CurrentProgress, which turns each one into
 * a clamped percentage for circularPBar. Status switches the bar and the name label between
 * visible and hidden according to the test's state. Position only stores the queue index for the
 * caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using Metcal.i18n;
using Selmetra.Calibration.Metcal.ViewModels;

namespace Selmetra.Calibration.Metcal.Controls
{
    /// <summary>
    /// Interaction logic for CircularStepBox.xaml
    /// </summary>
    public partial class CircularStepBox : UserControl, IStepBoxItem
    {
        private TestStatus _testStatus;
        private string _testName = null;

        //Circle Progress fields:
        private int _numSteps;
        /// <summary>
        /// Last step number assigned through CurrentProgress; it is used only to compute the
        /// percentage.
        /// </summary>
        private int _curStep;
        private int _position;

        /// <summary>
        /// Indicates the test's 0-based position in the test queue.
        /// </summary>
        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public int CurrentProgress
        {
            // Returns the bar's percentage truncated to an int, not the step that was set. With 8
            // steps and step 3 the bar holds 37.5 and this returns 37.
            get { return (int)circularPBar.Percentage; }
            set
            {
                _curStep = value;
                // Double arithmetic avoids integer division. If NumSteps is 0, a positive step
                // gives infinity, which is clamped to 100. A step of 0 gives NaN, which neither
                // comparison below catches.
                double percent = 100 * ((double)_curStep / (double)_numSteps);
                if (percent < 0)
                    percent = 0;
                else if (percent > 100)
                    percent = 100;

                circularPBar.Percentage = percent;
            }
        }

        private int _maxProgress = 100;
        public int MaxProgress
        {
            get { return _maxProgress; }
            set { }
        }

        public int NumSteps
        {
            get { return _numSteps; }
            set { _numSteps = value; }
        }

        /// <summary>
        /// Indicates the step box's current status, which determines whether
        /// the progress and test name are shown.
        /// </summary>
        public TestStatus Status
        {
            get { return _testStatus; }
            set
            {
                _testStatus = value;
                // Only the in-progress state shows the bar and name. A status not listed below
                // changes only the stored field.
                if (_testStatus == TestStatus.InProgress)
                {
                    TestInProcess();
                }
                else if (_testStatus == TestStatus.NotStarted)
                {
                    TestNotStarted();
                }
                else if (_testStatus == TestStatus.Incomplete)
                {
                    // Incomplete is handled like NotStarted, so its percentage is reset to 0 as
                    // well.
                    TestNotStarted();
                }
                else if (_testStatus == TestStatus.Failed)
                {
                    TestFailed();
                }
                else if (_testStatus == TestStatus.Passed)
                {
                    TestPassed();
                }
            }
        }

        //Text Fields
        public string TestName                   // Test ID
        {
            get { return _testName; }
            set
            {
                _testName = value;
                // The label text is updated at once, whether or not the label is currently
                // visible.
                txtTestName.Content = _testName;
            }
        }

        private void TestNotStarted()
        {
            // Resetting here means a test returning to NotStarted begins with an empty ring.
            // Passed and Failed keep their last percentage while hidden.
            circularPBar.Percentage = 0;
            //hide the progressbar and percentage
            circularPBar.Visibility = Visibility.Hidden;
            txtTestName.Visibility = Visibility.Hidden;
        }

        private void TestInProcess()
        {
            //show the progressbar
            circularPBar.Visibility = Visibility.Visible;
            txtTestName.Visibility = Visibility.Visible;
        }

        private void TestPassed()
        {
            //hide the progressbar
            circularPBar.Visibility = Visibility.Hidden;
            txtTestName.Visibility = Visibility.Hidden;
        }

        private void TestFailed()
        {
            //hide the progressbar
            circularPBar.Visibility = Visibility.Hidden;
            txtTestName.Visibility = Visibility.Hidden;
        }

        public CircularStepBox()
        {
            InitializeComponent();
        }
    }
}
