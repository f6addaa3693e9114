/*
 * Defines the payload objects that carry run information to the user interface. They cover status
 * bar text, progress, images, messages to show, procedure text and info, asset and tab selection,
 * sustained items, test point rows and step changes. Most payloads take their values in the
 * constructor and expose them read-only. A few text fields are re-decoded or localized on the way
 * in, through L.Instance.__, Encoding or CultureHelper. EventDisplayMessage holds back its buttons
 * while its message has delays or drawings, and UIEvent bundles several payloads into one object
 * whose properties are each read on their own.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Text;
using System.Windows;
using Selmetra.Calibration.DatabaseUtils;
using Selmetra.Calibration.Logger;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal.Events
{
    public class EventStatusBarInfo
    {
        private string _textValue;
        private StatusBarItemType _item;
        public string Text { get { return _textValue; } }
        public StatusBarItemType Item { get { return _item; } }
        /// <summary>
        /// A null value leaves Text null rather than setting it to an empty string.
        /// </summary>
        public EventStatusBarInfo(StatusBarItemType item, string value)
        {
            _item = item;
            if (value != null)
            {
                _textValue = value;
            }
        }
        public EventStatusBarInfo(StatusBarStatuses state)
        {
            _item = StatusBarItemType.Status;
            // The name of the StatusBarStatuses member is used as the translation key.
            _textValue = L.Instance.__(state.ToString());
        }
    }

    public class EventProgressInfo
    {
        private int _numSections;
        private ProgressStatus _status;
        public int NumSections { get { return _numSections; } }
        public ProgressStatus Status { get { return _status; } }
        public EventProgressInfo(ProgressStatus status, int numSections)
        {
            _status = status;
            _numSections = numSections;
        }
    }

    public class EventLoadImage
    {
        private string _caption;
        private string _path;
        private int _status;
        public string Path { get { return _path; } }
        public string Caption { get { return _caption; } }
        public int ItemStatus { get { return _status; } }
        public EventLoadImage(string caption, string path, int status)
        {
            // The caption is encoded with Encoding.Default and the bytes are reread as UTF-8.
            // Where Encoding.Default is a single-byte code page, this turns text whose characters
            // each stand for one UTF-8 byte back into the characters those bytes encode. Where
            // Encoding.Default is UTF-8, the text comes back unchanged. A null caption throws
            // ArgumentNullException here.
            byte[] utf8Bytes = Encoding.Default.GetBytes(caption);
            _caption = Encoding.UTF8.GetString(utf8Bytes);
            _status = status;
            _path = path;
        }
    }

    public class EventConfigChanged
    {
        private configChangedInfo _info;

        public configChangedInfo ConfigChangeInformation
        {
            get { return _info; }
            set { _info = value; }
        }
        public EventConfigChanged(configChangedInfo configInfo)
        {
            _info = configInfo;
        }
    }
    public class EventDisplayMessage
    {
        /// <summary>
        /// Every constructor ends in the MessagePayload constructor below. The shorter ones default
        /// to the AdvanceTerminate buttons, the Advance response, no value type, a run prompt, not
        /// required, and empty custom texts.
        /// </summary>
        public EventDisplayMessage(string message, string title)

               : this(message, title, MessageButtons.AdvanceTerminate, MessageResponse.Advance, MessageValueType.None, MessageDisplayType.RunPrompt, false, "", "")
        { }

        public EventDisplayMessage(string message, string title, MessageButtons buttons, string custom1Text="", string custom2Text = "")

           : this(message, title, buttons, MessageResponse.Advance, MessageValueType.None, MessageDisplayType.RunPrompt, false, custom1Text, custom2Text)
        { }

        public EventDisplayMessage(string message, string title, MessageButtons buttons, MessageResponse response, string custom1Text = "", string custom2Text = "")
           : this(message, title, buttons, response, MessageValueType.None, MessageDisplayType.RunPrompt, false, custom1Text, custom2Text)
        { }

        public EventDisplayMessage(string message, string title, MessageButtons buttons, MessageResponse response, MessageValueType valueType, string custom1Text = "", string custom2Text = "")
            : this(new MessagePayload(message), title, buttons, response, valueType, MessageDisplayType.RunPrompt, false, custom1Text, custom2Text)
        {
            
        }

        public EventDisplayMessage(string message, string title, MessageButtons buttons, MessageResponse response, MessageValueType valueType, MessageDisplayType type, bool isRequired = false, string custom1Text = "", string custom2Text = "")
             : this(new MessagePayload(message), title, buttons, response, valueType, type, isRequired, custom1Text, custom2Text)
        { }

        /// <summary>
        /// Starts at Int32.MaxValue; no constructor changes it.
        /// </summary>
        public int MaxLength { get; set; }  = Int32.MaxValue;


        public EventDisplayMessage(MessagePayload payload, string title, MessageButtons buttons, MessageResponse response, MessageValueType valueType, MessageDisplayType type, bool isRequired = false, string custom1Text = "", string custom2Text = "")
        {
            Title = title;
            MessageEx = payload;
            Buttons = buttons;
            Response = response;
            ValueType = valueType;
            Value = "";
            Type = type;
            IsRequired = isRequired;
            Custom1Text = custom1Text;
            Custom2Text = custom2Text;

            // When any message line has a delay or a drawing, the requested buttons are stored in
            // HiddenButtons and Buttons is set to None. They stay hidden until ShowHiddenButtons
            // copies them back.
            if (HasSpecialConstructs)
            {
                HiddenButtons = Buttons;
                Buttons = MessageButtons.None;
            }
            else
            {
                HiddenButtons = MessageButtons.None;
            }
        }

        public string Custom1Text { get; set; }
        public string Custom2Text { get; set; }
        public bool IsRequired { get; set; }
        public string Title { get; set; }
        public MessagePayload MessageEx { get; set; }
        public MessageButtons Buttons { get; set; }
        public MessageResponse Response { get; set; }
        public string Value { get; set; }
        public MessageValueType ValueType { get; set; }
        public MessageDisplayType Type { get; set; }

        public bool HasSpecialConstructs
        {
            get
            {
                // Evaluated again on every read by scanning MessageLines with List.Find. A delay
                // counts only when it is greater than zero, and a drawing counts when Draw is not
                // null.
                return MessageEx.MessageLines.Find(x => x.DelayAfter > 0 || x.DelayBefore > 0 || x.Draw != null) != null;
            }
        }

        public MessageButtons HiddenButtons { get; set; }

        /// <summary>
        /// When nothing was hidden, HiddenButtons is None, so this call then sets Buttons to None.
        /// </summary>
        public void ShowHiddenButtons()
        {
            Buttons = HiddenButtons;
        }
    }
    public class EventLoadProcedureSteps
    {
        private string _procedureText;
        public string ProcedureText { get { return _procedureText; } private set { _procedureText = value; } }
        public EventLoadProcedureSteps(string text)
        {
            try
            {
                // This is the same re-decoding as in EventLoadImage, but any failure, such as null
                // text, keeps the text exactly as passed in.
                byte[] utf8Bytes = Encoding.Default.GetBytes(text);
                ProcedureText = System.Text.Encoding.UTF8.GetString(utf8Bytes);
            }
            catch
            {
                ProcedureText = text;
            }
        }
    }

    public class EventProcedureInfo
    {
        public EventProcedureInfo(String label, String value, int itemType, bool clear)
        {
            _label = label;
            _value = value;
            _type = itemType;
            _clear = clear;
        }
        private String _label;
        private String _value;
        private int _type;
        private bool _clear;
        public String Label { get { return _label; } }
        public String Value { get { return _value; } }
        public int ItemType { get { return _type; } }
        public bool Clear { get { return _clear; } }
    }

    public class EventSelectAsset
    {
        public EventSelectAsset(String name)
        {
            this.AssetName = name;
        }
        public String AssetName { get; private set; }
    }

    public class EventTabChange
    {
        public int TabIndex { get; set; }

        public EventTabChange(int tab)
        {
            TabIndex = tab;
        }
    }

    public class EventUpdateButtonStates
    {
        public EventUpdateButtonStates() { }
    }

    public class EventSustainedItem
    {
        private String _text;
        private int _type;

        private int _delayBefore = 0;
        private int _delayAfter = 0;

        public String Text
        {
            get { return _text; }
        }
        public int ItemType
        {
            get { return _type; }
        }
        public int DelayBefore
        {
            get { return _delayBefore; }
        }
        public int DelayAfter
        {
            get { return _delayAfter; }
        }
        /// <summary>
        /// With this constructor both delays stay at 0.
        /// </summary>
        public EventSustainedItem(String text, int itemType) // no delay 
        {
            _text = text;
            _type = itemType;
        }

        public EventSustainedItem(String text, int itemType, String delayBefore, String delayAfter) : this(text, itemType)
        {
            // The base constructor sets the text and type first. The delay strings are then turned
            // into numbers by SpecialConstructionHelper.ParseDelay.
            _delayBefore = Helpers.SpecialConstructionHelper.ParseDelay(delayBefore);
            _delayAfter = Helpers.SpecialConstructionHelper.ParseDelay(delayAfter);
        }
    }

    public class EventUpdateProcedureInfo
    {
        public EventUpdateProcedureInfo(Pxe pxe, String path, String tpduid)
        {
            this.SelectedPxe = pxe;
            this.Path = path;
            this.TpdUid = tpduid;
        }
        public Pxe SelectedPxe { get; private set; }
        public String Path { get; private set; }
        public String TpdUid { get; private set; }
    }

    public class EventUpdateRunState
    {
        public EventUpdateRunState() { }
    }

    public class TestPointData
    {
        public String Number { get; private set; }
        public String Range { get; private set; }
        public String UUTIndicated { get; private set; }
        public String SystemActual { get; private set; }
        public String CFlag { get; private set; }
        public String Modifier { get; private set; }
        public String Error { get; private set; }
        public String Tol { get; private set; }
        public int TestPassStatus { get; private set; }
        public Boolean IsLabelRow { get; private set; }
        public bool IsRowStrikedOut { get; set; }
        public bool HighlightRow { get; set; }
        /// <summary>
        /// These result labels are translated for each instance when it is created, before the
        /// constructor body runs.
        /// </summary>
        string result_pass = L.Instance.__("Pass");
        string result_indeterminate_pass = L.Instance.__("Pass_Indeterminate");
        string result_fail = L.Instance.__("Fail");
        string result_indeterminate_fail = L.Instance.__("Fail_Indeterminate");
        string result_marginal_pass = L.Instance.__("Pass_Marginal");

        /// <summary>
        /// Number and CFlag are stored as given, while the other text fields pass through
        /// AdjustToLocal.
        /// </summary>
        public TestPointData(String number, String range, String uutIndicated, String systemActual, 
            String cFlag, String modifier, String error, String tol, int testPassStatus, Boolean isLabelRow)
        {
            this.Number = number;
            this.Range = AdjustToLocal(range);
            this.UUTIndicated = AdjustToLocal(uutIndicated);
            this.SystemActual = AdjustToLocal(systemActual);
            this.Modifier = AdjustToLocal(modifier);
            this.CFlag = cFlag;
            this.Error = AdjustToLocal(error);
            this.Tol = AdjustToLocal(tol);
            this.TestPassStatus = testPassStatus;
            this.IsLabelRow = isLabelRow;
        }

        /// <summary>
        /// The stored status is mapped to its translated label. A status matching none of the five
        /// TestPassStatuses cases gives an empty string.
        /// </summary>
        public string TestPassStatusForExport()
        {
            string result = string.Empty;
            switch (this.TestPassStatus)
            {
                case (int)TestPassStatuses.Marginal:
                    result = result_marginal_pass;
                    break;
                case (int)TestPassStatuses.Pass:
                    result = result_pass;
                    break;
                case (int)TestPassStatuses.Indeterminate_pass:
                    result = result_indeterminate_pass;
                    break;
                case (int)TestPassStatuses.Indeterminate_fail:
                    result = result_indeterminate_fail;
                    break;
                case (int)TestPassStatuses.Fail:
                    result = result_fail;
                    break;
            }
            return result;
        }
        /// <summary>
        /// When the culture's CurrencyDecimalSeparator is not '.', every '.' in the text is
        /// replaced with it, not only the decimal point. Under a culture using ',', "1.250 V"
        /// becomes "1,250 V". Null, empty and dot-free text are returned unchanged.
        /// </summary>
        private String AdjustToLocal(String valueFormatted)
        {
            if (!string.IsNullOrEmpty(valueFormatted))
            {
                var cultureHelper = new Helpers.CultureHelper();
                var currentCulture = cultureHelper.CurrentCulture();

                if (currentCulture.NumberFormat.CurrencyDecimalSeparator != "."
                    && valueFormatted.Contains("."))
                {
                    string theValueString = currentCulture.NumberFormat.CurrencyDecimalSeparator;
                    return valueFormatted.Replace(".", theValueString);
                }
            }
            return valueFormatted;
        }
    }

    public class EventUpdateTestPoint
    {
        public TestPointMode Mode { get; private set; }
        public TestPointData Data { get; private set; }
        public EventUpdateTestPoint(TestPointMode mode, TestPointData data)
        {
            this.Mode = mode;
            this.Data = data;
        }
    }

    public class EventUpdateControlGUI
    {
        public long HWNDHandle { get; private set; }
        public EventUpdateControlGUI(Int64 handle)
        {
            this.HWNDHandle = handle;
        }

        /// <summary>
        /// Returns the same handle that HWNDHandle exposes.
        /// </summary>
        public Int64 GetPayload()
        {
            return this.HWNDHandle;
        }
    }

    public class EventUpdateStepChange
    {
        private int _stepNum = 0;
        private int _testNum = 0;
        public int StepNum { get { return _stepNum; } private set { _stepNum = value; } }
        public int TestNum { get { return _testNum; } private set { _testNum = value; } }

        /// <summary>
        /// Note the argument order: the test number comes before the step number.
        /// </summary>
        public EventUpdateStepChange(int testNum, int stepNum)
        {
            TestNum = testNum;
            StepNum = stepNum;
        }

    }

    /// <summary>
    /// No constructor sets these properties; each one is assigned separately and stays null until
    /// then, so any of them may be null when read.
    /// </summary>
    public class UIEvent
    {
        private EventUpdateStepChange _stepChange;
        private EventUpdateTestPoint _updateTestPoint;
        private EventProgressInfo _overallProgress;


        private EventInstrumentLineInfo _instrumentLine;
        private EventResultCount _resultCountChange;

        public UIEvent()
        {
        }

        public EventResultCount ResultCountChange
        {
            get
            {
                return _resultCountChange;
            }

            set
            {
                _resultCountChange = value;
            }
        }

        public EventUpdateStepChange StepChange
        {
            get
            {
                return _stepChange;
            }

            set
            {
                _stepChange = value;
            }
        }

        public EventInstrumentLineInfo InstrumentLine
        {
            get
            {
                return _instrumentLine;
            }

            set
            {
                _instrumentLine = value;
            }
        }

        public EventUpdateTestPoint TestPointUpdate
        {
            get
            {
                return _updateTestPoint;
            }

            set
            {
                _updateTestPoint = value;
            }
        }

        public EventProgressInfo OverallProgress
        {
            get
            {
                return _overallProgress;
            }

            set
            {
                _overallProgress = value;
            }
        }
    }
}
