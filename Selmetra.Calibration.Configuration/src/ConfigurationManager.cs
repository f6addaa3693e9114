/*
 * Keeps an INI file's settings in memory as a case-insensitive dictionary whose keys join section
 * and key with a separator, alongside a baseline copy taken when the file is loaded or saved.
 * LoadSettings parses the file line by line into the live dictionary and then copies it to the
 * baseline. AddOrUpdateSetting and DeleteSetting change only the live dictionary and recompute the
 * dirty flag, or save at once when AutoSave is set. SaveSettings compares live against baseline,
 * writes added or changed entries and deletes removed ones through the Win32 profile-string call,
 * so a file must have been loaded first to supply the path. Problems and skipped lines are
 * collected as text in a message queue, which loading and saving clear before they run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;


namespace Selmetra.Calibration.Configuration
{
    /// <summary>
    /// Provides basic key-value pair settings management from an INI file.
    /// Supports duplicate keys for separate sections.
    /// </summary>
    public class ConfigurationManager
    {
        #region Private Fields

        // Separator character used in constructing dictionary keys with the form: section§key
        private const char SECTION_KEY_SEPERATOR = '§';
        /// <summary>
        /// Live settings keyed as section§key; the comparer ignores case under the current culture,
        /// so "Main§Port" and "MAIN§port" are one entry.
        /// </summary>
        private Dictionary<string, string> _settings = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Baseline that SaveSettings and SetOrClearIsDirty compare against; BackupSettings and
        /// SaveSettings replace it with a fresh copy, while SaveSetting updates a single entry in
        /// place.
        /// </summary>
        private Dictionary<string, string> _originalSettings = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Collects one line per problem found while loading or saving; callers read it through
        /// MessageQueue.
        /// </summary>
        private readonly StringBuilder _messageQueue = new StringBuilder();
        private string _iniFileName;
        private bool _isDirty;

        #endregion

        #region Events

        /// <summary>
        /// Raised with null event args, and only when the IsDirty setter sees an actual change of
        /// value.
        /// </summary>
        public event EventHandler IsDirtyChanged;

        #endregion
        #region Event Handlers Fields

        /// <summary>
        /// Raises IsDirtyChanged event.
        /// </summary>
        private void RaiseIsDirtyChanged()
        {
            this.IsDirtyChanged?.Invoke(this, null);
        }
        #endregion

        #region DLLImports

        /// <summary>
        /// A null value passed to this call removes the key from the file; a zero return means the
        /// write failed.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int WritePrivateProfileString(string Section, string Key, string value, string filePath);

        #endregion

        #region Constructors

        public ConfigurationManager() { }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Null before any load and empty after Reset or a failed load, because LoadSettings
        /// assigns it only once the file exists.
        /// </summary>
        protected string ConfigurationFile { get { return _iniFileName; } }

        protected Dictionary<string, string> Settings { get { return _settings; } }

        protected Dictionary<string, string> OriginalSettings { get { return _originalSettings; } }

        #endregion

        #region Public Properties

        public virtual bool AutoSave { get; set; }

        public virtual int Count { get { return _settings.Count; } }

        public virtual bool IsDirty
        {
            get { return _isDirty; }
            private set
            {
                // Assigning the value it already holds does nothing, so the event fires only on
                // real transitions.
                if (value != _isDirty)
                {
                    _isDirty = value;
                    this.RaiseIsDirtyChanged();
                }
            }
        }

        public virtual string MessageQueue { get { return _messageQueue.ToString(); } }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false for a null or blank section or key; the value itself is not checked. With
        /// AutoSave on, the result is that of SaveSettings, which writes every pending difference,
        /// not only this one.
        /// </summary>
        public virtual bool AddOrUpdateSetting(string section, string key, string value)
        {
            if (string.IsNullOrWhiteSpace(section) || string.IsNullOrWhiteSpace(key)) { return false; }
            var skey = GetDictionaryKey(section, key);
            if (_settings.ContainsKey(skey)) { _settings[skey] = value; }
            else
            {
                _settings.Add(skey, value);
            }
            if (this.AutoSave) { return this.SaveSettings(); }
            else
            {
                // Recomputes the flag from a full comparison, so setting a value back to its
                // baseline clears IsDirty again.
                SetOrClearIsDirty();
            }
            return true;
        }

        /// <summary>
        /// Section and key are not validated; an absent entry returns false and leaves the file and
        /// dirty flag untouched.
        /// </summary>
        public virtual bool DeleteSetting(string section, string key)
        {
            var skey = GetDictionaryKey(section, key);
            if (_settings.ContainsKey(skey))
            {
                _settings.Remove(skey);
                if (this.AutoSave) { return SaveSettings(); }
                else
                {
                    SetOrClearIsDirty();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get all the settings section names in the loaded key-values pair.
        /// </summary>
        public virtual List<string> GetAllSectionNames()
        {
            var sections = new List<string>();
            foreach (var skey in _settings)
            {
                // Entries with a blank section, such as lines read before any [header], produce no
                // section name here.
                if (ExtractSectionAndKey(skey.Key, out string section, out string key))
                {
                    // List.Contains compares ordinally, so sections that differ only in case are
                    // each listed once per spelling.
                    if (!sections.Contains(section)) { sections.Add(section); }
                }
            }
            return sections;
        }

        /// <summary>
        /// Load settings from specified INI file.
        /// Returns <c>true</c> if settings loaded successfully, otherwise <c>false</c>.
        /// </summary>
        public virtual bool LoadSettings(string fileSpec, bool createIni = false)
        {
            // Reset everything
            this.Reset();

            // Reset has already run, so even a failed load leaves no settings and no file path.
            this._messageQueue.Clear();

            // Local variable to be used in exception message
            string section = string.Empty, key = string.Empty, value = string.Empty;
            var success = true;

            // See if file exists
            if (!File.Exists(fileSpec))
            {
                // When created, the file is empty, so parsing below yields zero settings and the
                // load succeeds.
                if (createIni)
                {
                    try
                    {
                        var fi = new FileInfo(fileSpec);
                        if (!Directory.Exists(fi.DirectoryName))
                        {
                            Directory.CreateDirectory(fi.DirectoryName);
                        }
                        File.WriteAllText(fileSpec, string.Empty);
                    }
                    catch (Exception ex)
                    {
                        _messageQueue.AppendLine($"Exception: {ex.Message} (Section: [{section}] Key: {key} Value: {value})");
                        return false;
                    }
                }
                else
                {
                    this._messageQueue.AppendLine($"Unable to locate configuration file {fileSpec}");
                    return false;
                }
            }

            // Set only after the file is known to exist or has just been created.
            _iniFileName = fileSpec;

            try
            {
                foreach (var line in File.ReadAllLines(_iniFileName))
                {
                    // Skip empty lines or comments starting with ';'
                    if (!string.IsNullOrEmpty(line) && !line.Trim().StartsWith(";"))
                    {
                        // Get section name for this entry and start a new Key/Value for it . . . 
                        if (line.Trim().StartsWith("["))
                        {
                            // Every bracket character in the line is dropped and the rest trimmed,
                            // e.g. "[ Main ]" becomes "Main"; this section applies to all
                            // following lines until the next header.
                            section = line.Replace("[", string.Empty).Replace("]", string.Empty).Trim();
                        }
                        // . . . or get Key and Value and save it
                        else
                        {
                            // Splits at the first '=', so "Path=a=b" gives key "Path" and value
                            // "a=b"; lines with no '=' are ignored without a message.
                            var i = line.IndexOf('=');
                            if (i >= 0)
                            {
                                key = line.Substring(0, i).Trim();
                                value = line.Substring(i + 1).Trim();
                                var skey = GetDictionaryKey(section, key);
                                // The first occurrence wins; later ones in the same section,
                                // matched case-insensitively, are only reported.
                                if (_settings.ContainsKey(skey))
                                {
                                    _messageQueue.AppendLine($"Ini file contains duplicate setting (Section: [{section}] Key: {key}) - Skipping...");
                                    continue;
                                }
                                _settings.Add(skey, value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Entries parsed before the failure stay loaded, and the finally block still makes
                // them the baseline.
                success = false;
                this._messageQueue.AppendLine($"Exception: {ex.Message} (Section: [{section}] Key: {key} Value: {value})");
                return success;
            }
            finally
            {
                // Runs on success and failure alike, so the baseline always matches what was
                // parsed and IsDirty ends false.
                BackupSettings();
            }

            return success;
        }

        /// <summary>
        /// Reloads the last settings loaded from the configuration file.
        /// </summary>
        public virtual bool ReloadSettings()
        {
            // The path argument is read before LoadSettings calls Reset, so the cleared field does
            // not affect it; with no earlier load the path is null, File.Exists returns false, and
            // this returns false.
            return LoadSettings(_iniFileName, false);
        }

        /// <summary>
        /// Removes all values from the current settings collections and resets the IsDirty flag.
        /// </summary>
        public virtual void Reset()
        {
            _iniFileName = string.Empty;
            _originalSettings.Clear();
            _settings.Clear();
            // Set through the property so listeners hear of the change only if the manager was
            // dirty.
            this.IsDirty = false;
        }

        public virtual void RevertChanges()
        {
            // A new dictionary is built so later edits to the live settings do not alter the
            // baseline.
            _settings = new Dictionary<string, string>(_originalSettings, StringComparer.CurrentCultureIgnoreCase);
            this.IsDirty = false;
        }

        /// <summary>
        /// Two passes: first writes entries that are new or whose value differs from the baseline,
        /// then deletes baseline entries no longer present. Values are compared with a
        /// case-sensitive !=, so changing "true" to "True" is written even though SetOrClearIsDirty
        /// does not treat it as dirty.
        /// </summary>
        public virtual bool SaveSettings()
        {
            var success = true;
            var section = string.Empty;
            var key = string.Empty;
            var value = string.Empty;
            _messageQueue.Clear();
            try
            {
                foreach (var skv in _settings)
                {
                    // Check for improperly formed settings
                    var skey = skv.Key;
                    value = skv.Value;
                    // A section or key containing the separator splits into more than two parts,
                    // so that entry is reported and left unwritten.
                    var skeys = skey.Split(SECTION_KEY_SEPERATOR);
                    if (skeys.Length != 2)
                    {
                        this._messageQueue.AppendLine($"Improperly formed setting key: {skey} (Value: {value}) - Setting not saved");
                        continue;
                    }
                    section = skeys[0];
                    key = skeys[1];
                    if (!_originalSettings.ContainsKey(skey) || value != _originalSettings[skey])
                    {
                        if (!WriteSetting(section, key, value))
                        {
                            this._messageQueue.AppendLine($"Writing the setting for key '{key}' value '{value}' failed");
                            success = false;
                        }
                    }
                }
                // Keys present in the baseline but absent from the live settings are removed from
                // the file.
                foreach (var skv in _originalSettings)
                {
                    var skey = skv.Key;
                    if (!_settings.ContainsKey(skey))
                    {
                        var skeys = skey.Split(SECTION_KEY_SEPERATOR);
                        if (skeys.Length != 2)
                        {
                            this._messageQueue.AppendLine($"Improperly formed setting key: {skey} - Setting not removed");
                            continue;
                        }
                        section = skeys[0];
                        key = skeys[1];
                        // deleteKeyIfEmpty with a null value makes WriteSetting pass null, which
                        // removes the key.
                        if (!WriteSetting(section, key, null, true))
                        {
                            this._messageQueue.AppendLine($"Removing the setting for key '{key}' failed");
                            success = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining entries; because success is false, the baseline
                // is not replaced.
                this._messageQueue.AppendLine($"Exception: {ex.Message} (Section: [{section}] Key: {key} Value: {value})");
                success = false;
                return success;
            }
            finally
            {
                // The baseline is only replaced when no exception occurred. A failed setting write
                // marks the save as failed, so the baseline is kept and the next save retries it.
                if (success)
                {
                    // After this, the next save writes nothing until the settings change again.
                    _originalSettings = new Dictionary<string, string>(_settings, StringComparer.CurrentCultureIgnoreCase);
                    this.IsDirty = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Writes a single entry, and only when it differs from the baseline; it never deletes, and
        /// a missing entry returns false.
        /// </summary>
        public virtual bool SaveSetting(string section, string key)
        {
            var success = true;
            var value = string.Empty;
            var skey = GetDictionaryKey(section, key);
            _messageQueue.Clear();
            try
            {
                if (_settings.ContainsKey(skey))
                {
                    value = _settings[skey];
                    if (!_originalSettings.ContainsKey(skey) || value != _originalSettings[skey])
                    {
                        if (!WriteSetting(section, key, value))
                        {
                            _messageQueue.AppendLine($"Writing the setting for key '{key}' value '{value}' failed");
                            success = false;
                        }
                    }
                }
                else
                {
                    this._messageQueue.AppendLine($"The setting for '{skey}' was not found");
                    success = false;
                }
            }
            catch (Exception ex)
            {
                this._messageQueue.AppendLine($"Exception: {ex.Message} (Section: [{section}] Key: {key})");
                success = false;
                return success;
            }
            finally
            {
                if (success)
                {
                    // Only this entry's baseline is updated; other entries may still differ, so
                    // the dirty flag is recomputed rather than cleared.
                    _originalSettings[skey] = value;
                    this.SetOrClearIsDirty();
                }
            }

            return success;
        }

        /// <summary>
        /// A missing entry yields an empty string and false; an entry stored with a null value
        /// yields null and true.
        /// </summary>
        public virtual bool TryGetValue(string section, string key, out string value)
        {
            value = string.Empty;
            var skey = GetDictionaryKey(section, key);
            if (_settings.ContainsKey(skey))
            {
                value = _settings[skey];
                return true;
            }
            return false;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Lets derived classes add their own lines to the shared queue.
        /// </summary>
        protected void AppendMessageToQueue(string message)
        {
            this._messageQueue.AppendLine(message);
        }

        protected void BackupSettings()
        {
            // Replaces the baseline with a copy of the live settings and clears the dirty flag.
            _originalSettings = new Dictionary<string, string>(_settings, StringComparer.CurrentCultureIgnoreCase);
            IsDirty = false;
        }

        protected void ClearMessageQueue()
        {
            this._messageQueue.Clear();
        }

        /// <summary>
        /// Provided a '§' delineated section and key word, those values will be extracted and returned while the method
        /// validates that the section and key words are not empty, white space, or null.
        /// </summary>
        protected bool ExtractSectionAndKey(string value, out string section, out string key)
        {
            // "Main§Port" gives section "Main", key "Port" and true; a string with no separator
            // gives an empty key and false, and parts after a second separator are ignored.
            var values = value.Split(SECTION_KEY_SEPERATOR);
            section = values[0];
            key = values.Length > 1 ? values[1] : string.Empty;
            return !(string.IsNullOrWhiteSpace(section) || string.IsNullOrWhiteSpace(key));
        }

        protected string GetDictionaryKey(string section, string key)
        {
            // Does no validation, so a null section yields "§key".
            return $"{section}{SECTION_KEY_SEPERATOR}{key}";
        }

        internal virtual bool WriteSetting(string section, string key, string value, bool deleteKeyIfEmpty = false)
        {
            // The UTF-8 bytes are decoded with Encoding.Default, which leaves non-ASCII characters
            // unchanged only when the default encoding is UTF-8.
            var s = Encoding.Default.GetString(Encoding.UTF8.GetBytes(section));
            var k = Encoding.Default.GetString(Encoding.UTF8.GetBytes(key));
            // Without deleteKeyIfEmpty, a null value is written as an empty string.
            var v = deleteKeyIfEmpty && string.IsNullOrWhiteSpace(value) ? null : Encoding.Default.GetString(Encoding.UTF8.GetBytes(value ?? string.Empty));
            // The full path is passed because the profile API looks up a bare file name in the
            // Windows directory rather than the working directory.
            return (WritePrivateProfileString(s, k, v, Path.GetFullPath(_iniFileName)) != 0);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Compares the live settings with the baseline and sets IsDirty from the result; unlike
        /// SaveSettings, it ignores case in values.
        /// </summary>
        private void SetOrClearIsDirty()
        {
            var isDirty = false;
            // Take cheap check if counts are different
            if (_settings.Count != _originalSettings.Count)
            {
                isDirty = true;
            }
            // Original and changed settings will always have same count unless there is a key in one
            // not found in the other, but their values can be different, so we also need to check values . . . 
            else
            {
                foreach (var key in _settings.Keys)
                {
                    if (!_originalSettings.ContainsKey(key))
                    {
                        isDirty = true;
                        break;
                    }
                    // Case-insensitive, so changing "true" to "TRUE" leaves the manager clean.
                    if (!_originalSettings[key].Equals(_settings[key], StringComparison.CurrentCultureIgnoreCase))
                    {
                        isDirty = true;
                        break;
                    }
                }
                if (!isDirty)
                {
                    // Check for original keys missing from the current settings
                    foreach (var key in _originalSettings.Keys)
                    {
                        // Needed because the first loop only walks live keys and would miss a
                        // removed key that was replaced by a new one with the same count.
                        if (!_settings.ContainsKey(key))
                        {
                            isDirty = true;
                            break;
                        }
                    }
                }
            }
            this.IsDirty = isDirty;
        }

        #endregion
    }
}
