namespace Selmetra.Calibration.Flukium
{
  using System;
  using System.ComponentModel;
  using System.Collections.Generic;
  using System.Linq;
  using System.Net;
  using System.Reflection;
  using System.Windows;
  using System.Windows.Media;

  using CefSharp;
  using CefSharp.Wpf;
  using Selmetra.Calibration.Logger;

  using Selmetra.Calibration.Flukium.UserInterface;

  using Events;
  using Helpers;

  /// <summary>A browser window capable of basic web commands.</summary> 
  public class FlukiumBrowser : IDisposable
  {
    /// <summary>
    /// This is a single process-wide instance. The private constructor keeps any other instance
    /// from being created.
    /// </summary>
    private static readonly FlukiumBrowser _instance = new FlukiumBrowser();

    /// <summary>
    /// This dictionary is not synchronized, so it is expected to be accessed from one thread, the
    /// UI thread that owns the windows.
    /// </summary>
    private Dictionary<Guid, CefEmbeddedBrowser> _browsers = new Dictionary<Guid, CefEmbeddedBrowser>();
    
    private ISelmetraLogger _flukiumLogger;
    
    private bool _initialized;
    
    private string _language = "en-US";
    
    private const int _debuggingPort = 5387;
    
    /// <summary>Gets or sets the name of the application hosting the Flukium browser.</summary>
    public string AppName { get; set; } = "Default";
    
    /// <summary>
    /// Event is fired when browser navigation occurs.
    /// Extended arguments include navigation event arguments.
    /// </summary>
    public event BrowserNavigationEventHandler BrowserNavigation;
    public delegate void BrowserNavigationEventHandler(
      object sender, BrowserNavigationEventArgs e);
    
    /// <summary>
    /// Event is fired after a browser close is initiated.
    /// Attach to this event to determine if specific actions should be taken as the browser window is closing.  
    /// e.g. Ensure all calibrations are completed and/or stopped before closing the browser.
    /// Extended arguments include cancellation argument.
    /// </summary>
    public event BrowserClosingEventHandler BrowserClosing;    
    public delegate void BrowserClosingEventHandler(object sender, CancelEventArgs e);
    
    /// <summary>
    /// Event is fired when a browser navigation encounters a password prompt.
    /// Attach to this event to determine if specific actions should be taken as a response to the password prompt.
    /// Extended arguments include message (prompt) and password (response).
    /// </summary>
    public event PasswordPromptEventHandler PasswordPrompt;   
    public delegate void PasswordPromptEventHandler(object sender, PasswordPromptEventArgs e);

    /// <summary>Initializes a new instance of the FlukiumBrowser class.</summary>
    private FlukiumBrowser() { }
    
    /// <summary>Gets an instance of the FlukiumBrowser.</summary>
    public static FlukiumBrowser Instance
    {
      get { return _instance; }
    }
   
    /// <summary>Helper method to log messages using our internal logger.</summary>
    internal void Log(string message)
    {
      _flukiumLogger?.Log(message, LogMessageVerbosity.Normal);
    }

    /// <summary>Helper method to log messages using our internal logger with a custom log level.</summary>
    internal void Log(string message, LogMessageVerbosity verbosity)
    {
      _flukiumLogger?.Log(message, verbosity);
    }

    /// <summary>Helper method to log exceptions using our internal logger.</summary>
    internal void Log(Exception ex)
    {
      _flukiumLogger?.Log(ex, true);
    }
    
    /// <summary>Gets or sets the local file location for file downloads.</summary>
    public string DownloadsFolder { get; set; }
    
    /// <summary>Gets or sets a flag indicating whether to enable Chromium remote debugging or not.</summary>
    public bool EnableDebugging { get; set; }
    
    /// <summary>Gets or sets the local folder for Selmetra logging.</summary>
    public string LogFilesFolder { get; set; }

    /// <summary>Gets or sets the Selmetra logger.</summary>
    public ISelmetraLogger Logger
    {
      get { return _flukiumLogger; }
      set { _flukiumLogger = value; }
    }
    
    /// <summary>Creates a browser display.</summary>
    /// <param name="icon"><optional /> The application icon for the browser window.</param>
    /// <param name="showReloadButton"><optional /> A boolean flag indicating whether to show the reload button.</param>
    /// <param name="showExportDialog"><optional /> A boolean flag indicating whether to automatically show calibration exporter dialog when browser closes.</param>
    /// <param name="placement"><optional /> The on-screen placement of the browser window.</param>
    /// <param name="parent"><optional /> The parent window.</param>
    public Guid? CreateBrowser(
      ImageSource icon = null,
      bool showReloadButton = true,
      bool showExportDialog = false,
      WindowStartupLocation placement = WindowStartupLocation.CenterScreen,
      Window parent = null)
    {
      _flukiumLogger?.Log("FlukiumBrowser - CreateBrowser");
      _flukiumLogger?.Log($"  icon: {icon}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  showReloadButton: {showReloadButton}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  placement: {placement}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  parent: {parent}", LogMessageVerbosity.Detailed);

      var uid = Guid.NewGuid();

      // The locale captured here is whatever Initialize last stored, or "en-US" if Initialize has
      // not been called.
      var browser = new CefEmbeddedBrowser(uid, _language, icon);

      if (parent != null)
      {
        browser.Owner = parent;
      }

      browser.WindowStartupLocation = placement;
      browser.ReloadButtonVisibility = showReloadButton ? Visibility.Visible : Visibility.Hidden;
      browser.ShowExportDialog = showExportDialog;

      browser.Navigating += (s, e) =>
      {
        // The sender is cast to read its uid. This assumes the event is raised only by a
        // CefEmbeddedBrowser; any other sender would cause a null dereference here.
        var navigatingArgs = new BrowserNavigationEventArgs((s as CefEmbeddedBrowser).BrowserUid, e);
        BrowserNavigation?.Invoke(this, navigatingArgs);
        // The host can veto a navigation by setting Cancel on the wrapped arguments. The value is
        // copied back after every handler has run.
        e.Cancel = navigatingArgs.Cancel;
      };

      browser.Closing += (s, e) =>
      {
        var eventArgs = new CancelEventArgs();
        BrowserClosing?.Invoke(this, eventArgs);
        // The host's cancel decision is copied back onto the window's own Closing arguments.
        // Setting Cancel on the host event therefore keeps the window open.
        e.Cancel = eventArgs.Cancel;
      };
      
      browser.PasswordPrompt += (s, e) =>
      {
        // The same argument instance is passed through, so a password the host writes into it is
        // visible to the window that raised the prompt.
        PasswordPrompt?.Invoke(this, e);
      };
      
      _flukiumLogger?.Log($"Adding browser to dictionary: {uid}", LogMessageVerbosity.Detailed);
      // Add throws on a duplicate key. Guid.NewGuid makes a collision practically impossible, so
      // each call registers a new entry.
      _browsers.Add(uid, browser);

      return uid;
    }

    /// <summary>Closes a browser window.</summary>
    /// <param name="uid">The browser uid associated with the window to close.</param>
    public void CloseBrowser(Guid uid)
    {
      _flukiumLogger?.Log("FlukiumBrowser - CloseBrowser");
      _flukiumLogger?.Log($"  uid: {uid}", LogMessageVerbosity.Detailed);

      if (!IsBrowserClosed(uid))
      {
        _flukiumLogger?.Log("Browser found - closing...", LogMessageVerbosity.Detailed);
        try
        {
          _browsers[uid].DispatchClose();
          // The entry is removed only after DispatchClose returns. If closing throws, the
          // exception is logged and the entry stays in the dictionary. It still reports its own
          // DialogClosed state, so a later CloseBrowser call can try again.
          _browsers.Remove(uid);
        }
        catch (Exception ex)
        {
          _flukiumLogger?.Log(ex, true);
        }
      }
    }

    /// <summary>Releases memory and resources associated with the Flukium browser.</summary>
    public void Dispose()
    {
      _flukiumLogger?.Log("FlukiumBrowser - Dispose");

      try
      {
        // DispatchClose is called on each window without removing entries inside the loop, because
        // removing would invalidate the enumeration. The whole dictionary is cleared afterwards
        // instead. If any close throws, the remaining windows are skipped along with Cef.Shutdown,
        // but _initialized is still reset.
        foreach (var entry in _browsers)
        {
          entry.Value.DispatchClose();
        }

        _browsers.Clear();

        _flukiumLogger?.Log("Shutting down CEF...");
      
        Cef.Shutdown();
      }
      catch (Exception ex)
      {
        _flukiumLogger?.Log(ex, true);
      }
      finally
      {
        _initialized = false;
      }
    }
    
    /// <summary>Initializes the Flukium browser framework.</summary>
    /// <param name="locale"><optional /> A string containing the language (e.g. 'en-US').</param>
    /// <param name="tls12Only"><optional /> A boolean flag indicating whether to only allow TLS 1.2+ protocols.</param>
    /// <param name="uniqueCache"><optional /> A boolean flag indicating whether to create a unique cache folder.</param>
    public void Initialize(
      string locale = "en-US",
      bool tls12Only = true,
      bool uniqueCache = false)
    {
      _flukiumLogger?.Log("FlukiumBrowser - Initialize");
      _flukiumLogger?.Log("  locale: " + locale, LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  tls12Only: {tls12Only}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  uniqueCache: {uniqueCache}", LogMessageVerbosity.Detailed);

      // Repeat calls are ignored, so the locale, TLS and cache arguments of a later call have no
      // effect. They are still logged above, which can make a log look as if new values were
      // applied.
      if (_initialized) return;      
      
      _language = locale;

      // Turning off the Expect: 100-continue handshake makes ServicePointManager send request
      // bodies without first waiting for a 100 response. Like the protocol flags, this applies to
      // the whole process.
      ServicePointManager.Expect100Continue = false;
      
      if (tls12Only)
      {
        _flukiumLogger?.Log("Setting up TLS1.2 settings...", LogMessageVerbosity.Detailed);
    
        // Clearing the older protocols one at a time and then OR-ing in TLS 1.2 leaves any other
        // protocol flags already set in the process as they were. This setting is process-wide, so
        // it also affects every other .NET HTTP client in the host, not only the browser.
        ServicePointManager.SecurityProtocol &= ~SecurityProtocolType.Ssl3;
        ServicePointManager.SecurityProtocol &= ~SecurityProtocolType.Tls;
        ServicePointManager.SecurityProtocol &= ~SecurityProtocolType.Tls11;
        ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
      }
      
      if (!string.IsNullOrWhiteSpace(LogFilesFolder) && !System.IO.Directory.Exists(LogFilesFolder))
      {
        try
        {
          _flukiumLogger?.Log("Creating log files folder: " + LogFilesFolder, LogMessageVerbosity.Detailed);
          System.IO.Directory.CreateDirectory(LogFilesFolder);
        }
        catch (Exception ex)
        {
          _flukiumLogger?.Log(ex, true);
          // If the folder cannot be created, the path is blanked so the check below falls back to
          // the temp path. This keeps the CEF log file from pointing at a folder that does not
          // exist.
          LogFilesFolder = string.Empty;
        }
      }
            
      if (string.IsNullOrWhiteSpace(LogFilesFolder))
      {
        LogFilesFolder = System.IO.Path.GetTempPath();
      }
      
      _flukiumLogger?.Log("Log files folder: " + LogFilesFolder, LogMessageVerbosity.Detailed);    
      
      var path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      
      _flukiumLogger?.Log("path: " + path, LogMessageVerbosity.Detailed);
      
      // Characters that are not valid in a file name are stripped from AppName so it can be used
      // as part of a folder name. For example, "Cal:Tool?" becomes "CalTool" and gives the cache
      // folder "FlukiumCache-CalTool". If every character is stripped, the folder is just
      // "FlukiumCache-" plus any postfix.
      var folder = new string(AppName.Where(ch => !System.IO.Path.GetInvalidFileNameChars().Contains(ch)).ToArray());
      
      // With uniqueCache each run gets its own cache folder under the temp path, for example
      // "FlukiumCache-Default-<guid>". Without it, all runs of the same AppName share one folder
      // and therefore share persisted session cookies.
      var postfix = uniqueCache ? $"-{Guid.NewGuid()}" : string.Empty;
      
      var cachePath = System.IO.Path.Combine(
        System.IO.Path.GetTempPath(),
        "FlukiumCache-" + folder + postfix);
      
      _flukiumLogger?.Log("cachePath: " + cachePath, LogMessageVerbosity.Detailed);   

      var cefAssembly = typeof(CefSettings).Assembly.GetName();
      var cefAssemblyVersion = cefAssembly.Version.ToVersionString();
      _flukiumLogger?.Log("Chromium version: " + cefAssemblyVersion, LogMessageVerbosity.Detailed);

      var fluAssembly = typeof(FlukiumBrowser).Assembly.GetName();
      var fluAssemblyVersion = fluAssembly.Version.ToVersionString();
      _flukiumLogger?.Log("Flukium version: " + fluAssemblyVersion, LogMessageVerbosity.Detailed);

      var settings = new CefSettings()
      {
        UserAgent = "Flukium v" + fluAssemblyVersion + " / Chromium Embedded Browser v" + cefAssemblyVersion,
        LogFile = System.IO.Path.Combine(LogFilesFolder, "flukium-cef.log"),
        LogSeverity = LogSeverity.Verbose,
        IgnoreCertificateErrors = false,
        BrowserSubprocessPath = System.IO.Path.Combine(path, "CefSharp.BrowserSubprocess.exe"),
        LocalesDirPath = System.IO.Path.Combine(path, "locales"),
        Locale = locale,
        CachePath = cachePath,
        PersistSessionCookies = true,
        UncaughtExceptionStackSize = 4
      };

      if (EnableDebugging)
      {
        _flukiumLogger?.Log($"Enabled debugging on port {_debuggingPort}", LogMessageVerbosity.Detailed);
        // The remote debugging endpoint listens on this fixed port. A second process started with
        // debugging enabled would compete for the same port.
        settings.RemoteDebuggingPort = _debuggingPort;
      }

      try
      {
        _flukiumLogger?.Log("Initializing Chromium embedded browser...", LogMessageVerbosity.Detailed);

        // CEF can be initialized only once per process. For that reason the _initialized guard
        // returns early before any setting is touched, and Dispose clears the flag only after
        // Cef.Shutdown. A false return is turned into an exception, so callers never see a
        // half-initialized state with _initialized still false and no error.
        if (!Cef.Initialize(settings))
        {
          _flukiumLogger?.Log("ERROR: Failed to initialize Chromium Embedded Framework!", LogMessageVerbosity.Minimum);
          throw new ApplicationException("CEF is not initialized.");
        }
      }
      catch (Exception ex)
      {
        _flukiumLogger?.Log(ex, true);
        throw;
      }

      _initialized = true;
    }

    /// <summary>Checks the status of browser window.</summary>
    /// <returns>True when the browser window is closed; otherwise, false.</returns>
    public bool IsBrowserClosed(Guid uid)
    {
      _flukiumLogger?.Log("FlukiumBrowser - IsBrowserClosed");
      _flukiumLogger?.Log($"  uid: {uid}", LogMessageVerbosity.Detailed);

      if (_browsers.ContainsKey(uid))
      {
        // A null entry counts as closed. An entry that is not in the dictionary also counts as
        // closed, which is why CloseBrowser silently ignores unknown ids.
        return _browsers[uid]?.DialogClosed ?? true;
      }
      return true;
    }

    /// <summary>Resizes a browser.</summary>
    /// <remarks>The browser window will stretch to the desired size starting with the upper left corner of the browser window.</remarks>
    /// <param name="uid">The browser uid of the desired browser window to resize.</param>
    /// <param name="width">The width, in points to set onto the browser window.</param>
    /// <param name="height">The height, in points to set onto the browser window.</param>
    public void ResizeBrowser(Guid uid, double width, double height)
    {
      _flukiumLogger?.Log("FlukiumBrowser - ResizeBrowser");
      _flukiumLogger?.Log($"  uid: {uid}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  width: {width}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  height: {height}", LogMessageVerbosity.Detailed);

      if (_browsers.ContainsKey(uid))
      {
        _browsers[uid]?.DispatchResize(width, height);
      }
    }

    /// <summary>Reveals a hidden browser that is in effect minimized.</summary>
    /// <param name="uid">The browser uid of the browser window to reveal.</param>
    public void RevealBrowser(Guid uid)
    {
      _flukiumLogger?.Log("FlukiumBrowser - RevealBrowser");
      _flukiumLogger?.Log($"  uid: {uid}", LogMessageVerbosity.Detailed);

      if (_browsers.ContainsKey(uid))
      {
        _browsers[uid]?.DispatchReveal();
      }
    }

    /// <summary>Prepares and shows on-screen browser window.</summary>
    /// <param name="uid">The browser uid associated with the browser window to show.</param>
    /// <param name="navigationUrl">The HTM file or navigation URL.</param>
    /// <param name="title">A string containing the window title.</param>
    /// <param name="isHidden"><optional /> A boolean flag indicating whether to show, or hide, the browser window.</param>
    /// <param name="width"><optional /> A double value indicating the initial width of the browser window.</param>
    /// <param name="height"><optional /> A double value indicating the initial height of the browser window.</param>
    public void Show(Guid uid, string navigationUrl, string title, bool isHidden = false, double width = 1024, double height = 1024)
    {
      _flukiumLogger?.Log("FlukiumBrowser - Show");
      _flukiumLogger?.Log($"  uid: {uid}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log("  navigationUrl: " + navigationUrl, LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log("  title: " + title, LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  isHidden: {isHidden}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  width: {width}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  height: {height}", LogMessageVerbosity.Detailed);

      // A blank URL makes Show do nothing, so the window is neither configured nor shown.
      // ShowDialog handles a blank URL the same way.
      if (string.IsNullOrWhiteSpace(navigationUrl)) return;

      if (_browsers.ContainsKey(uid))
      {
        _flukiumLogger?.Log("Configuring browser...", LogMessageVerbosity.Detailed);
        
        ConfigureBrowser(_browsers[uid], navigationUrl, title, width, height);

        if (isHidden)
        {
          _flukiumLogger?.Log("Setting up hidden browser window...", LogMessageVerbosity.Detailed);

          _browsers[uid].Focusable = false;
          _browsers[uid].WindowState = WindowState.Minimized;
          // The window is shown and then hidden at once so that it gets a real window handle and
          // the embedded browser starts loading the page. A window that is only created and never
          // shown would not begin navigation. Clearing focus and minimizing first keeps it from
          // taking focus or flashing on screen during that brief show.
          _browsers[uid].Show();
          _browsers[uid].Hide();
        }
        else
        {
          _browsers[uid].Show();
        }
      }
    }

    /// <summary>Prepares and shows on-screen browser window as a modal dialog.</summary>
    /// <param name="uid">The browser uid associated with the browser window to show.</param>
    /// <param name="navigationUrl">The HTM file or navigation URL.</param>
    /// <param name="title">A string containing the window title.</param>
    /// <param name="width"><optional /> A double value indicating the initial width of the browser window.</param>
    /// <param name="height"><optional /> A double value indicating the initial height of the browser window.</param>
    public void ShowDialog(Guid uid, string navigationUrl, string title, double width = 1024, double height = 1024)
    {
      _flukiumLogger?.Log("FlukiumBrowser - ShowDialog");
      _flukiumLogger?.Log($"  uid: {uid}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log("  navigationUrl: " + navigationUrl, LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log("  title: " + title, LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  width: {width}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  height: {height}", LogMessageVerbosity.Detailed);

      if (string.IsNullOrWhiteSpace(navigationUrl)) return;

      if (_browsers.ContainsKey(uid))
      {
        _flukiumLogger?.Log("Configuring browser...", LogMessageVerbosity.Detailed);
        
        ConfigureBrowser(_browsers[uid], navigationUrl, title, width, height);

        // This call blocks until the dialog closes.
        _browsers[uid].ShowDialog();
      }
    }

    /// <summary>Updates the progress message (e.g. point text label) displayed to the user in the browser window.</summary>
    /// <param name="uid">The browser uid of the browser window.</param>
    /// <param name="message">A string containing the message to show onscreen in the browser window.</param>
    public void UpdateProgressMessage(Guid uid, string message = "")
    {
      _flukiumLogger?.Log("FlukiumBrowser - UpdateProgressMessage");
      _flukiumLogger?.Log($"  uid: {uid}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log("  message: " + message, LogMessageVerbosity.Detailed);

      if (_browsers.ContainsKey(uid))
      {
        _browsers[uid].ProgressMessage = message;
      }
    }
    
    /// <summary>Configures the onscreen display of the browser window.</summary>
    /// <param name="browser">The Flukium browser.</param>
    /// <param name="navigationUrl">The HTM file or navigation URL.</param>
    /// <param name="title">A string containing the window title.</param>
    /// <param name="width"><optional /> A double value indicating the initial width of the browser window.</param>
    /// <param name="height"><optional /> A double value indicating the initial height of the browser window.</param>
    private void ConfigureBrowser(CefEmbeddedBrowser browser, string navigationUrl, string title, double width, double height)
    {
      _flukiumLogger?.Log("FlukiumBrowser - ConfigureBrowser");
      _flukiumLogger?.Log("  navigationUrl: " + navigationUrl, LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log("  title: " + title, LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  width: {width}", LogMessageVerbosity.Detailed);
      _flukiumLogger?.Log($"  height: {height}", LogMessageVerbosity.Detailed);

      browser.Title = title;
      browser.Width = width;
      browser.Height = height;
      browser.WebView.Address = navigationUrl;
      // Pumping pending WPF dispatcher work lets the new title, size and address take effect
      // before the window is shown by the caller.
      EventProcessing.WpfDoEvents();
    }
  }
}
