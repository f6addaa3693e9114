/*
 * Backs a modal message dialog. It reads an EventDisplayMessage payload and exposes its text,
 * buttons, input value and title as bindable properties, most of which read the payload again on
 * every get. The constructor fills Message with the joined lines, or, when the payload has special
 * constructs, with blank placeholder rows that TriggerMessageEx later replaces line by line,
 * firing draw events and pausing before it reveals hidden buttons. Each button handler stores a
 * MessageResponse and calls CloseWindow, which can refuse to close while a required value is
 * empty; Response stays Unknown until a close goes through.
 */
using Caliburn.Micro;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Selmetra.Calibration.Metcal.ViewModels
{
    /// <summary>
    /// SimpleMessageViewModel 
    /// </summary>
    public class SimpleMessageViewModel : Screen
    {
        /// <summary>
        /// Lower and upper bounds that GetButtonWidth clamps the shared custom-button width to, so
        /// short labels still get a usable button and very long labels cannot widen the dialog
        /// without limit.
        /// </summary>
        private const int DEFAULT_BUTTON_WIDTH = 100;
        private const int MAX_BUTTON_WIDTH = 500;

        /// <summary>
        /// The payload every binding reads from; Value and MainTitle write back into it, so the
        /// caller that built the payload sees the user's input and any title change after the
        /// dialog closes.
        /// </summary>
        private readonly EventDisplayMessage _messageInfo;

        private double _buttonWidth = DEFAULT_BUTTON_WIDTH;
        private string _message = string.Empty;
        private string _customButton1Text = string.Empty;
        private string _customButton2Text = string.Empty;
        /// <summary>
        /// Unknown means no close has been accepted yet; CloseWindow resets it to Unknown when it
        /// refuses to close, and IsDisplayed reads it.
        /// </summary>
        private MessageResponse _messageBoxResponse = MessageResponse.Unknown;
        /// <summary>
        /// Stays collapsed until CloseWindow rejects an affirmative answer because a required value
        /// is empty.
        /// </summary>
        private Visibility _requiredStarVisibility = Visibility.Collapsed;

        /// <summary>
        /// Constructor for the SimpleMessageViewModel
        /// </summary>
        /// <param name="msgPayLoad"></param>
        public SimpleMessageViewModel(EventDisplayMessage msgPayLoad)
        {
            DisplayName = string.Empty;

            _messageInfo = msgPayLoad;

            // Without special constructs, all lines are shown at once. With them, Message gets one
            // newline per line so the text area already has its final height, and TriggerMessageEx
            // then replaces that placeholder with the real text.
            if (!HasSpecialConstructs)
            {
                // For three lines "A", "B", "C" this yields "A\nB\nC".
                Message = String.Join("\n", _messageInfo.MessageEx.MessageLines.Select(x => x.Message));
            }
            else
            {
                // MessageLines are processed in TriggerMessageEx
                Message = new string('\n', _messageInfo.MessageEx.MessageLines.Count);
            }

            // These must be set before GetButtonWidth runs, because it measures these texts to
            // size the buttons.
            CustomButton1Text = msgPayLoad.Custom1Text;
            CustomButton2Text = msgPayLoad.Custom2Text;

            // Writes the field rather than the property, so no change notification is raised while
            // the view model is still being built.
            _buttonWidth = GetButtonWidth();

            EventProcessing.WpfDoEvents();
        }

        #region UI DataBinding Fields
        public double ButtonWidth
        {
            get
            {
                return _buttonWidth;
            }
            set
            {
                _buttonWidth = value;
                NotifyOfPropertyChange(() => ButtonWidth);
            }
        }
        public bool IsRequired => _messageInfo.IsRequired;
        public int MaxLength => _messageInfo.MaxLength;
        public bool HasSpecialConstructs => _messageInfo.HasSpecialConstructs;
        /// <summary>
        /// Recomputed on every read from the current ButtonWidth and button flags, so it reflects
        /// the payload at the moment the view asks.
        /// </summary>
        public int MinWidth => GetWindowMinWidth();
        public int ButtonRowMinHeight => GetButtonRowMinHeight();
        public MessageResponse Response
        {
            // Plain storage with no change notification; the view does not bind to it, and
            // IsDisplayed and CloseWindow read it.
            get { return _messageBoxResponse; }
            set { _messageBoxResponse = value; }
        }
        public string Value
        {
            get
            {
                return _messageInfo.Value;
            }
            set
            {
                // Stored in the payload rather than in a local field, so the entered text goes
                // back to whoever supplied the EventDisplayMessage.
                _messageInfo.Value = value;
                NotifyOfPropertyChange(() => Value);
            }
        }
        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
                NotifyOfPropertyChange(() => Message);
                // The helper call after the notification lets the new text reach the screen before
                // the caller goes on, which TriggerMessageEx relies on between its sleeps.
                EventProcessing.WpfDoEvents();
            }
        }
        public string CustomButton1Text
        {
            get
            {
                return _customButton1Text;
            }
            private set
            {
                _customButton1Text = value;
                NotifyOfPropertyChange(() => CustomButton1Text);
            }
        }
        public string CustomButton2Text
        {
            get
            {
                return _customButton2Text;
            }
            private set
            {
                _customButton2Text = value;
                NotifyOfPropertyChange(() => CustomButton2Text);
            }
        }
        public string MainTitle
        {
            get { return _messageInfo.Title; }
            private set
            {
                // Reads and writes go straight to the payload's Title.
                _messageInfo.Title = value;
                NotifyOfPropertyChange(() => MainTitle);
            }
        }

        // Button Shows
        public bool ShowValueBox
        {
            // Like every Show, Is...Focused and Is...Default property below, this getter reads the
            // payload each time. The private setter ignores its value and only raises a
            // notification, so the state lives only in _messageInfo.
            get { return _messageInfo.ValueType != MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => ShowValueBox);
            }
        }
        public bool ShowYesButton
        {
            // Bit test on the Buttons flags: with Buttons = Yes | No, ShowYesButton and
            // ShowNoButton are true and the others are false.
            get { return (_messageInfo.Buttons & MessageButtons.Yes) == MessageButtons.Yes; }
            private set
            {
                NotifyOfPropertyChange(() => ShowYesButton);
            }
        }
        public bool ShowYesToAllButton
        {
            get { return ((_messageInfo.Buttons & MessageButtons.YesToAll) == MessageButtons.YesToAll); }
            private set
            {
                NotifyOfPropertyChange(() => ShowYesToAllButton);
            }
        }
        public bool ShowNoButton
        {
            get { return ((_messageInfo.Buttons & MessageButtons.No) == MessageButtons.No); }
            private set
            {
                NotifyOfPropertyChange(() => ShowNoButton);
            }
        }
        public bool ShowAdvanceButton
        {
            get { return ((_messageInfo.Buttons & MessageButtons.Advance) == MessageButtons.Advance); }
            private set
            {
                NotifyOfPropertyChange(() => ShowAdvanceButton);
            }
        }
        public bool ShowTerminateButton
        {
            get { return ((_messageInfo.Buttons & MessageButtons.Terminate) == MessageButtons.Terminate); }
            private set
            {
                NotifyOfPropertyChange(() => ShowTerminateButton);
            }
        }
        public bool ShowOkButton
        {
            get { return ((_messageInfo.Buttons & MessageButtons.Ok) == MessageButtons.Ok); }
            private set
            {
                NotifyOfPropertyChange(() => ShowOkButton);
            }
        }
        public bool ShowCancelButton
        {
            get { return ((_messageInfo.Buttons & MessageButtons.Cancel) == MessageButtons.Cancel); }
            private set
            {
                NotifyOfPropertyChange(() => ShowCancelButton);
            }
        }
        public bool ShowCustom1Button
        {
            get { return ((_messageInfo.Buttons & MessageButtons.Custom1) == MessageButtons.Custom1); }
            private set
            {
                NotifyOfPropertyChange(() => ShowCustom1Button);
            }
        }
        public bool ShowCustom2Button
        {
            get { return ((_messageInfo.Buttons & MessageButtons.Custom2) == MessageButtons.Custom2); }
            private set
            {
                NotifyOfPropertyChange(() => ShowCustom2Button);
            }
        }

        // Focus
        public bool IsValueBoxFocused
        {
            // When a value box is shown, it gets the focus, and the Is...ButtonFocused getters
            // below all return false.
            get { return _messageInfo.ValueType != MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => IsValueBoxFocused);
            }
        }

        public bool IsYesButtonFocused
        {
            // A button is focused when its flag is set in the payload's Response and there is no
            // value box; if Response holds several flags, several of these can be true at once.
            get { return (_messageInfo.Response & MessageResponse.Yes) == MessageResponse.Yes && _messageInfo.ValueType == MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => IsYesButtonFocused);
            }
        }
        public bool IsYesToAllButtonFocused
        {
            get { return (_messageInfo.Response & MessageResponse.YesToAll) == MessageResponse.YesToAll && _messageInfo.ValueType == MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => IsYesToAllButtonFocused);
            }
        }
        public bool IsNoButtonFocused
        {
            get { return (_messageInfo.Response & MessageResponse.No) == MessageResponse.No && _messageInfo.ValueType == MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => IsNoButtonFocused);
            }
        }
        public bool IsAdvanceButtonFocused
        {
            get { return (_messageInfo.Response & MessageResponse.Advance) == MessageResponse.Advance && _messageInfo.ValueType == MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => IsAdvanceButtonFocused);
            }
        }
        public bool IsTerminateButtonFocused
        {
            get { return (_messageInfo.Response & MessageResponse.Terminate) == MessageResponse.Terminate && _messageInfo.ValueType == MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => IsTerminateButtonFocused);
            }
        }
        public bool IsOkButtonFocused
        {
            get { return (_messageInfo.Response & MessageResponse.Ok) == MessageResponse.Ok && _messageInfo.ValueType == MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => IsOkButtonFocused);
            }
        }
        public bool IsCancelButtonFocused
        {
            get { return (_messageInfo.Response & MessageResponse.Cancel) == MessageResponse.Cancel && _messageInfo.ValueType == MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => IsCancelButtonFocused);
            }
        }
        public bool IsCustom1ButtonFocused
        {
            get { return (_messageInfo.Response & MessageResponse.Custom1) == MessageResponse.Custom1 && _messageInfo.ValueType == MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => IsCustom1ButtonFocused);
            }
        }
        public bool IsCustom2ButtonFocused
        {
            get { return (_messageInfo.Response & MessageResponse.Custom2) == MessageResponse.Custom2 && _messageInfo.ValueType == MessageValueType.None; }
            private set
            {
                NotifyOfPropertyChange(() => IsCustom2ButtonFocused);
            }
        }
        // Default
        public bool IsYesButtonDefault
        {
            // Same flag test as the focus properties but without the value-box condition, so the
            // default button is marked even while the value box holds focus.
            get { return (_messageInfo.Response & MessageResponse.Yes) == MessageResponse.Yes; }
            private set
            {
                NotifyOfPropertyChange(() => IsYesButtonDefault);
            }
        }
        public bool IsYesToAllButtonDefault
        {
            get { return (_messageInfo.Response & MessageResponse.YesToAll) == MessageResponse.YesToAll; }
            private set
            {
                NotifyOfPropertyChange(() => IsYesToAllButtonDefault);
            }
        }
        public bool IsNoButtonDefault
        {
            get { return (_messageInfo.Response & MessageResponse.No) == MessageResponse.No; }
            private set
            {
                NotifyOfPropertyChange(() => IsNoButtonDefault);
            }
        }
        public bool IsAdvanceButtonDefault
        {
            get { return (_messageInfo.Response & MessageResponse.Advance) == MessageResponse.Advance; }
            private set
            {
                NotifyOfPropertyChange(() => IsAdvanceButtonDefault);
            }
        }
        public bool IsTerminateButtonDefault
        {
            get { return (_messageInfo.Response & MessageResponse.Terminate) == MessageResponse.Terminate; }
            private set
            {
                NotifyOfPropertyChange(() => IsTerminateButtonDefault);
            }
        }
        public bool IsOkButtonDefault
        {
            get { return (_messageInfo.Response & MessageResponse.Ok) == MessageResponse.Ok; }
            private set
            {
                NotifyOfPropertyChange(() => IsOkButtonDefault);
            }
        }
        public bool IsCancelButtonDefault
        {
            get { return (_messageInfo.Response & MessageResponse.Cancel) == MessageResponse.Cancel; }
            private set
            {
                NotifyOfPropertyChange(() => IsCancelButtonDefault);
            }
        }
        public bool IsCustom1ButtonDefault
        {
            get { return (_messageInfo.Response & MessageResponse.Custom1) == MessageResponse.Custom1; }
            private set
            {
                NotifyOfPropertyChange(() => IsCustom1ButtonDefault);
            }
        }
        public bool IsCustom2ButtonDefault
        {
            get { return (_messageInfo.Response & MessageResponse.Custom2) == MessageResponse.Custom2; }
            private set
            {
                NotifyOfPropertyChange(() => IsCustom2ButtonDefault);
            }
        }
        public Visibility RequiredStarVisibility
        {
            get { return _requiredStarVisibility; }
            private set
            {
                _requiredStarVisibility = value;
                NotifyOfPropertyChange(() => RequiredStarVisibility);
            }
        }
        #endregion
        /// <summary>
        /// IsDisplayed: true while no button has been pressed yet (Response == MessageResponse.Unknown)
        /// </summary>
        public bool IsDisplayed
        {
            get { return _messageBoxResponse == MessageResponse.Unknown; }  // unknown until a button has been pressed
        }

        /// <summary>
        /// Shows the lines one at a time on the calling thread: for each line it optionally waits,
        /// fires its draw event, updates Message and optionally waits again, then reveals hidden
        /// buttons and re-announces every Show property. Lines built in the constructor are
        /// replaced here.
        /// </summary>
        public void TriggerMessageEx(CommandRunner runner)
        {
            MessagePayload message = _messageInfo.MessageEx;

            StringBuilder output = new StringBuilder();
            // Clears the newline placeholder the constructor put in for special constructs, so the
            // first line starts from an empty display.
            Message = string.Empty;

            EventProcessing.WpfDoEvents();

            // Counts down the lines not yet shown; used to pad the text so its line count stays
            // about equal to the full message.
            int counter = message.MessageLines.Count;
            foreach (MessageLine line in message.MessageLines)
            {
                // DelayBefore and DelayAfter, in milliseconds as Thread.Sleep takes them, apply
                // only in line-by-line mode; the fixed 50 ms pauses below run in either mode.
                if (message.LineByLine && line.DelayBefore > 0)
                {
                    Thread.Sleep(line.DelayBefore);
                    EventProcessing.WpfDoEvents();
                }

                // AppendLine ends each line with Environment.NewLine, while the padding below uses
                // plain '\n'.
                output.AppendLine(line.Message);

                counter = counter - 1;
                string tempOutput = output.ToString();
                // With three lines, after the first one counter is 1 less, giving 2, so tempOutput
                // is "A" + newline + "\n\n", and the unfilled rows sit under the shown text
                // instead of above it.
                tempOutput = tempOutput + new string('\n', counter);     // forces the text to align from the top row down

                // The draw request goes out before this line's text appears, and the short pause
                // gives it time to show.
                if (line.Draw != null)
                {
                    // The runner passed in raises the event; this view model does no drawing
                    // itself.
                    runner.TriggerEvent<EventDraw>(new EventDraw(line.Draw));
                    EventProcessing.WpfDoEvents();
                    Thread.Sleep(50);
                    EventProcessing.WpfDoEvents();
                }

                // The text already revealed is rebuilt in full from the StringBuilder each pass,
                // rather than added to the previous value.
                Message = tempOutput;
                NotifyOfPropertyChange(() => Message);
                EventProcessing.WpfDoEvents();
                // Thread.Sleep blocks this thread; the helper calls on both sides keep the display
                // updating across the pause.
                Thread.Sleep(50);
                EventProcessing.WpfDoEvents();


                if (message.LineByLine && line.DelayAfter > 0)
                {
                    Thread.Sleep(line.DelayAfter);
                    EventProcessing.WpfDoEvents();
                }
            }

            // ShowHiddenButtons changes the payload's button flags, and the Show getters only read
            // those flags when asked, so each must be re-announced for the view to show the new
            // buttons.
            _messageInfo.ShowHiddenButtons();
            NotifyOfPropertyChange(() => ShowValueBox);
            NotifyOfPropertyChange(() => ShowYesButton);
            NotifyOfPropertyChange(() => ShowYesToAllButton);
            NotifyOfPropertyChange(() => ShowNoButton);
            NotifyOfPropertyChange(() => ShowAdvanceButton);
            NotifyOfPropertyChange(() => ShowTerminateButton);
            NotifyOfPropertyChange(() => ShowOkButton);
            NotifyOfPropertyChange(() => ShowCancelButton);
            NotifyOfPropertyChange(() => ShowCustom1Button);
            NotifyOfPropertyChange(() => ShowCustom2Button);

            EventProcessing.WpfDoEvents();
        }

        #region Button Handlers
        /// <summary>
        /// YesButton Handler
        /// </summary>
        public void YesButton()
        {
            // Every handler follows the same pattern: record the answer first, because CloseWindow
            // decides from Response whether the dialog may close.
            Response = MessageResponse.Yes;
            CloseWindow();
        }
        /// <summary>
        /// YesToAllButton Handler
        /// </summary>
        public void YesToAllButton()
        {
            Response = MessageResponse.YesToAll;
            CloseWindow();
        }
        /// <summary>
        /// NoButton Handler
        /// </summary>
        public void NoButton()
        {
            Response = MessageResponse.No;
            CloseWindow();
        }
        /// <summary>
        /// AdvanceButton Handler
        /// </summary>
        public void AdvanceButton()
        {
            Response = MessageResponse.Advance;
            CloseWindow();
        }
        /// <summary>
        /// TerminateButton Handler
        /// </summary>
        public void TerminateButton()
        {
            Response = MessageResponse.Terminate;
            CloseWindow();
        }
        /// <summary>
        /// OkButton Handler
        /// </summary>
        public void OkButton()
        {
            Response = MessageResponse.Ok;
            CloseWindow();
        }
        /// <summary>
        /// CancelButton Handler
        /// </summary>
        public void CancelButton()
        {
            Response = MessageResponse.Cancel;
            CloseWindow();
        }
        /// <summary>
        /// Custom1Button Handler
        /// </summary>
        public void Custom1Button()
        {
            Response = MessageResponse.Custom1;
            CloseWindow();
        }
        /// <summary>
        /// Custom2Button Handler
        /// </summary>
        public void Custom2Button()
        {
            Response = MessageResponse.Custom2;
            CloseWindow();
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Returns one width for the custom buttons: the larger measured width of the two custom
        /// labels, clamped to the DEFAULT to MAX range.
        /// </summary>
        private double GetButtonWidth()
        {
            double calculatedWidth;
            double custom1Width = 0;
            double custom2Width = 0;
            // Hidden custom buttons are measured too, so the width already fits them before
            // TriggerMessageEx reveals them.
            if (ShowCustom1Button || (_messageInfo.HiddenButtons & MessageButtons.Custom1) == MessageButtons.Custom1)
            {
                custom1Width = CalculateButtonWidth(CustomButton1Text);
            }
            if (ShowCustom2Button || (_messageInfo.HiddenButtons & MessageButtons.Custom2) == MessageButtons.Custom2)
            {
                custom2Width = CalculateButtonWidth(CustomButton2Text);
            }

            // Both custom buttons share one width, the wider of the two. Buttons that are neither
            // shown nor hidden count as 0.
            calculatedWidth = custom1Width >= custom2Width ? custom1Width : custom2Width;
            // Clamping with labels measured at 62 and 0 gives 100; at 180 and 140 it gives 180; at
            // 640 and 0 it gives 500.
            calculatedWidth = calculatedWidth < DEFAULT_BUTTON_WIDTH ? DEFAULT_BUTTON_WIDTH : calculatedWidth > MAX_BUTTON_WIDTH ? MAX_BUTTON_WIDTH : calculatedWidth;
            return calculatedWidth;
        }

        /// <summary>
        /// Measures the label off-screen: a throwaway Button is given the text and asked for its
        /// desired size with no limit, and a margin of 1 on each side is added.
        /// </summary>
        private double CalculateButtonWidth(string buttonText)
        {
            // if the minimum width is not met on the text of the button (either Continue or Skip)
            // the minimum min-width needs to be taken into account on the window itself
            // .....so if the font/button text is larger, then the window will need to be resized accordingly
            int margins = 1;
            Button button = new Button
            {
                Content = buttonText,
            };
            // An infinite available size lets the button report the width its content needs
            // instead of a width squeezed to fit.
            button.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));

            // A desired width of 58 becomes 58 + 1 * 2 = 60.
            Size buttonSize = new Size(button.DesiredSize.Width + margins * 2, button.DesiredSize.Height + margins * 2);

            return buttonSize.Width;
        }

        /// <summary>
        /// Minimum dialog width: the number of buttons times ButtonWidth, plus an 11-unit gap
        /// before, between and after them.
        /// </summary>
        private int GetWindowMinWidth()
        {
            int buttonCount = 0;
            // When any hidden buttons exist, only the hidden set is counted; otherwise the visible
            // Buttons are counted.
            MessageButtons msgButtons = (_messageInfo.HiddenButtons != MessageButtons.None) ? _messageInfo.HiddenButtons : _messageInfo.Buttons;

            // Counts the set bits among the lowest nine bits of the flags, one per button kind;
            // higher bits are ignored.
            for (int i = 0; i < 9; i++)
            {
                int compareVal = 1 << i;
                if ((((int)msgButtons) & compareVal) != 0)
                {
                    buttonCount++;
                }
            }

            // For three buttons at width 100: 3 * 100 + 4 * 11 = 344. With no buttons the result
            // is 11. ButtonWidth is truncated to an int first.
            int totalRequiredWidth = (buttonCount * (int)ButtonWidth) + ((buttonCount + 1) * 11);

            return totalRequiredWidth;
        }

        private int GetButtonRowMinHeight()
        {
            // Reserves the row height if any buttons exist, visible or still hidden, so the layout
            // does not jump when hidden ones appear.
            if (_messageInfo.HiddenButtons != MessageButtons.None || _messageInfo.Buttons != MessageButtons.None)
            {
                return 45; // mimics the button height
            }
            else
            {
                return 0;
            }
        }

        private void CloseWindow()
        {
            // Check to see if the Required Star Visibility Text field should be activated
            if ((IsRequired) &&
                     (ShowValueBox) && (string.IsNullOrWhiteSpace(Value)))
            {
                // Only the affirmative answers are held back; No, Cancel, Terminate, Advance and
                // the custom buttons close even with an empty required value.
                if ((Response == MessageResponse.Ok) || (Response == MessageResponse.Yes) || (Response == MessageResponse.YesToAll))
                {
                    // Shows the required marker next to the empty input.
                    RequiredStarVisibility = Visibility.Visible;
                    // Resets the answer so IsDisplayed stays true and the caller keeps waiting for
                    // a valid answer.
                    Response = MessageResponse.Unknown;
                    return;
                }
            }
            // close window for all cases
            TryClose();
        }
        #endregion
    }
}
