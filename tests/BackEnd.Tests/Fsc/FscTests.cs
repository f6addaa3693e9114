/*
 * Tests the FSC library layer from procedure lines down to the XML definition files, and the
 * editor forms that write those files. The first test hands fake host objects for errors, M
 * registers and named variables to the LibFsc singleton, feeds it a definition file and a data
 * type map, and runs lines through LibRun, checking what lands in the fakes. The other tests write
 * components, structs and type mappings to XML and read them back, add registry keys to check COM
 * discovery, and click through the wizard forms on an STA thread. Shared state is reset in finally
 * blocks: the singleton, the Path variable, the registry keys and the event handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Microsoft.Win32;
using Selmetra.Calibration.Metcal.Fsc;
using Selmetra.Calibration.Metcal.Fsc.Wizard;
using Xunit;
using Component = Selmetra.Calibration.Metcal.Fsc.Wizard.Component;
using static BackEnd.Tests.TestSupport;

namespace BackEnd.Tests.Fsc
{
    /// <summary>The host's MC_UTIL object: hands out the definition folder and records every error it is told.</summary>
    public class FakeMcUtil
    {
        /// <summary>
        /// Returned as the definition path; after LibGetMcUtilObj the test checks that
        /// ConfigRead.ConfigFilePath equals it.
        /// </summary>
        public string Folder;
        /// <summary>
        /// Each overload appends the code alone or the code and its texts, joined by single spaces,
        /// and tests compare whole lists, so this format matters. LibExceptionMsg keeps only the
        /// code and the name and drops the message.
        /// </summary>
        public readonly List<string> Errors = new List<string>();
        public string GetDefinitionPath() { return Folder; }
        public void LibErrQ(int code) { Errors.Add(code.ToString()); }
        public void LibErrQ(int code, string text) { Errors.Add(code + " " + text); }
        public void LibErrQ(int code, string text1, string text2) { Errors.Add(code + " " + text1 + " " + text2); }
        public void LibErrMsg(int code) { Errors.Add(code.ToString()); }
        public void LibErrMsg(int code, string text) { Errors.Add(code + " " + text); }
        public void LibErrMsg(int code, string text1, string text2) { Errors.Add(code + " " + text1 + " " + text2); }
        public void LibErrMsgBox(int code, string text) { Errors.Add(code + " " + text); }
        public void LibWarningMsgBox(int code, string text, bool atRunTime) { Errors.Add(code + " " + text); }
        public void LibExceptionMsg(string message, string name, int code) { Errors.Add(code + " " + name); }
    }

    /// <summary>The host's MC_REG (M and S registers) and MC_NV (named variables) objects.</summary>
    public class FakeMcReg
    {
        /// <summary>
        /// GetM indexes the dictionary directly, so reading a register that was never set throws
        /// KeyNotFoundException.
        /// </summary>
        public readonly Dictionary<int, double> M = new Dictionary<int, double>();
        public double GetM(int index) { return M[index]; }
        public void SetM(int index, double value) { M[index] = value; }
    }

    public class FakeMcNv
    {
        /// <summary>
        /// Values are held as strings; SetNv overwrites and GetNv throws for an unknown name, so
        /// callers can check IsNvExist first.
        /// </summary>
        public readonly Dictionary<string, string> Vars = new Dictionary<string, string>();
        public bool IsNvExist(string name) { return Vars.ContainsKey(name); }
        public object GetNv(string name) { return Vars[name]; }
        public void SetNv(string name, string value) { Vars[name] = value; }
    }

    public class FscTests
    {
        /// <summary>
        /// Passes a null name and null value by reference and returns LibRun's status (0, 1 or -1
        /// in these tests); whatever LibRun leaves in the value comes back through the out
        /// argument, e.g. true after "SET REQ_DEF = 1;".
        /// </summary>
        private static int Run(string line, out object value)
        {
            string name = null;
            value = null;
            return LibFsc.Instance.LibRun(ref name, ref value, line);
        }

        /// <summary>
        /// Overload for lines whose value the test does not check.
        /// </summary>
        private static int Run(string line)
        {
            object value;
            return Run(line, out value);
        }

        /// <summary>
        /// A procedure's LIB lines, as the host passes them: settings, a native library with a
        /// defined function (the C library's abs, found through the Windows-style "Path" list),
        /// structs and arrays, each with the error its bad form raises.
        /// </summary>
        [Fact]
        public void LibFsc_RunsEachCommandTypeAndReportsBadLines()
        {
            var dir = NewTempDir();
            string defFile = Path.Combine(dir, "libraryfsc.xml"), mapFile = Path.Combine(dir, "datatypemap.xml");
            // The library holds abs(int) returning int; together with the int to System.Int32
            // mapping written next, this is all the test defines for the native call.
            var libc = new Component { Name = "libc.so.6", CompType = ComponentType.DLL };
            var abs = new Method { Name = "abs", ReturnDataTypeName = "int" };
            abs.Arguments.Add(new Argument { Name = "x", DataTypeName = "int" });
            libc.Methods.Add(abs);
            Assert.True(libc.WriteComponent(defFile));
            Assert.True(new DataType { Source = "int", Target = "System.Int32" }.WriteDataType(mapFile));

            // Looks in /lib, /lib64, /usr/lib and their direct subfolders for libc.so.6; First
            // throws if it is in none of them, so the test needs a system that has that file.
            string libcDir = new[] { "/lib", "/lib64", "/usr/lib" }.SelectMany(d => new[] { d }.Concat(Directory.Exists(d) ? Directory.GetDirectories(d) : new string[0]))
                .First(d => File.Exists(Path.Combine(d, "libc.so.6")));
            // Kept so the finally block can put the variable back.
            string oldPath = Environment.GetEnvironmentVariable("Path");
            var util = new FakeMcUtil { Folder = dir };
            var reg = new FakeMcReg();
            var nv = new FakeMcNv();
            var fsc = LibFsc.Instance;
            // Clears anything an earlier test left in the singleton before the fakes are handed
            // over.
            fsc.LibDestroy();
            try
            {
                // The Path list now names only the folder holding libc.so.6, which the DLL command
                // below needs in order to find the library.
                Environment.SetEnvironmentVariable("Path", libcDir);
                Assert.True(fsc.LibGetMcUtilObj(util));
                Assert.Equal(dir, ConfigRead.ConfigFilePath);
                Assert.True(fsc.LibGetMcRegObj(reg));
                Assert.True(fsc.LibGetMcNvObj(nv));
                using (var libStream = File.OpenRead(defFile))
                using (var mapStream = File.OpenRead(mapFile))
                {
                    // The streams stay open for the whole using block, while the lines below run
                    // against these definitions.
                    fsc.LibGetDefStream(libStream, mapStream);
                    object value;

                    // settings; a command may run over several lines until its ';'
                    Assert.Equal(0, Run("SET REQ_DEF"));
                    Assert.Equal(0, Run("= 1;", out value));
                    Assert.Equal(true, value);
                    // GET writes the setting into a named variable as the string "True".
                    Assert.Equal(0, Run("GET flag = REQ_DEF;"));
                    Assert.Equal("True", nv.Vars["flag"]);
                    // An unknown setting name and the keyword "true" used as a variable name each
                    // return -1, and the errors are recorded in that order with the offending
                    // word.
                    Assert.Equal(-1, Run("SET FOO = 1;"));
                    Assert.Equal(-1, Run("GET true = REQ_DEF;"));
                    Assert.Equal(new[] { LibErr.E_LIB_SET_NAME + " FOO", LibErr.E_LIB_KEY_WORD + " true" }, util.Errors);

                    // a native library and its defined function, results into a variable and an M register
                    Assert.Equal(1, Run("DLL lib = \"libc.so.6\";", out value));
                    // The argument is read from the named variable n, which holds "-7"; the result
                    // 7 comes back as the string "7".
                    nv.Vars["n"] = "-7";
                    Assert.Equal(0, Run("r = lib.abs(n);"));
                    Assert.Equal("7", nv.Vars["r"]);
                    // An M register as the target receives the result as the double 9.0.
                    Assert.Equal(0, Run("M[2] = lib.abs(-9);"));
                    Assert.Equal(9.0, reg.M[2]);
                    // an M register written as "M[n]" among the arguments passes the register's value
                    reg.M[3] = -4;
                    Assert.Equal(0, Run("r = lib.abs(M[3]);"));
                    Assert.Equal("4", nv.Vars["r"]);
                    // Errors are cleared so the next assertion sees only the labs failure.
                    util.Errors.Clear();
                    // labs is not in the definition file, so the call is refused with
                    // E_LIB_DEF_ERR and the function name.
                    Assert.Equal(-1, Run("r = lib.labs(n);"));
                    Assert.Equal(new[] { LibErr.E_LIB_DEF_ERR + " labs" }, util.Errors);

                    // struct and array objects
                    Assert.Equal(0, Run("STRUCT Rec { volt, amp };"));
                    Assert.Equal(0, Run("STRUCT rec NEW OF Rec;"));
                    Assert.Equal(0, Run("rec.volt = 5;"));
                    Assert.Equal(0, Run("v = rec.volt;"));
                    Assert.Equal("5", nv.Vars["v"]);
                    // a copy of the record whose amp was never set
                    object recObj = LibDataType.Instance.GetStructObjFromList("rec").obj, copy = Activator.CreateInstance(recObj.GetType());
                    // The copy succeeds although amp was never set; volt comes across as 5.
                    Assert.True(LibDataType.Instance.CopyStructObjValue(ref copy, recObj));
                    Assert.Equal("5", copy.GetType().GetField("volt").GetValue(copy).ToString());
                    // Three elements, so index 2 is the last one.
                    Assert.Equal(0, Run("ARRAY vals NEW [3];"));
                    Assert.Equal(0, Run("vals[2] = 4.5;"));
                    Assert.Equal(0, Run("w = vals[2];"));
                    Assert.Equal("4.5", nv.Vars["w"]);
                    // a record or array command that fails reports the failure and sets nothing
                    Assert.Equal(-1, Run("rec.nope = 1;"));
                    util.Errors.Clear();
                    // Contains rather than Equal, since this line may record more than one error.
                    Assert.Equal(-1, Run("nope[0].volt = 1;"));
                    Assert.Contains(LibErr.E_LIB_OBJ_NONE + " nope", util.Errors);
                    // vals[0] was never given a value, so reading it fails.
                    Assert.Equal(-1, Run("w = vals[0];"));
                    // An array of zero Rec elements is accepted with status 0; reading its element
                    // 0 then fails.
                    Assert.Equal(0, Run("ARRAY none[0] NEW OF Rec;"));
                    Assert.Equal(-1, Run("w = none[0].volt;"));
                    util.Errors.Clear();
                    // vals holds plain numbers, so asking for a field of vals[2] fails with
                    // E_LIB_OBJ_NONE; w keeps 4.5 from the earlier read, showing that nothing was
                    // written.
                    Assert.Equal(-1, Run("w = vals[2].volt;"));
                    Assert.Equal(new[] { LibErr.E_LIB_OBJ_NONE + " vals[2]" }, util.Errors);
                    Assert.Equal("4.5", nv.Vars["w"]);
                    util.Errors.Clear();
                    // Only the recorded error is checked: the struct type Missing was never
                    // defined.
                    Run("STRUCT other NEW OF Missing;");
                    Assert.Equal(new[] { LibErr.E_LIB_DEF_NO + " Missing" }, util.Errors);

                    // a line of no known form; a COM component that cannot be created here
                    util.Errors.Clear();
                    // A line of no known form records E_LIB_INVALID with no text.
                    Assert.Equal(-1, Run("hello world;"));
                    // The COM line records two errors in order, first E_LIB_DEF_ERR and then
                    // E_LIB_EX_COMP, both naming Lab.Meter.
                    Assert.Equal(-1, Run("COM meter = \"Lab.Meter\";"));
                    Assert.Equal(new[] { LibErr.E_LIB_INVALID.ToString(), LibErr.E_LIB_DEF_ERR + " Lab.Meter", LibErr.E_LIB_EX_COMP + " Lab.Meter" }, util.Errors);

                    // the compile-time check of a line with an open quote
                    util.Errors.Clear();
                    // The line's quote is never closed; the check returns 3 and records
                    // E_LIB_QUOTES.
                    Assert.Equal(3, fsc.LibObjNameCheck("5", "COM m = \"Lab.Meter;"));
                    Assert.Equal(new[] { LibErr.E_LIB_QUOTES.ToString() }, util.Errors);
                }
            }
            finally
            {
                // Destroys the singleton, clears its definition streams and restores Path, so
                // later tests start without this test's state.
                fsc.LibDestroy();
                fsc.LibGetDefStream(null, null);
                Environment.SetEnvironmentVariable("Path", oldPath);
            }
        }

        /// <summary>
        /// A COM component with a property, a method and an enumeration and a struct go into one
        /// definition file and come back the same; rewriting a member replaces the entry; the data
        /// type map turns the unmanaged names into .NET types, also for the struct's fields.
        /// </summary>
        [Fact]
        public void DefinitionFile_RoundTripsComponentStructAndMapsDataTypes()
        {
            var dir = NewTempDir();
            string defFile = Path.Combine(dir, "libraryfsc.xml"), mapFile = Path.Combine(dir, "datatypemap.xml");

            // The property takes a channel index; the method mixes an enum argument, a by-ref long
            // and a by-ref LPSTR, with positions 1 and 2 on the by-ref ones.
            var meter = new Component { Name = "Lab.Meter", CompType = ComponentType.COM, CanCreate = true, Description = "bench meter" };
            var range = new Property { Name = "Range", DataTypeName = "System.Double", CanRead = true, CanWrite = true };
            range.Arguments.Add(new Argument { Name = "channel", DataTypeName = "System.Int32" });
            meter.Properties.Add(range);
            var measure = new Method { Name = "Measure", ReturnDataTypeName = "System.Double" };
            measure.Arguments.Add(new Argument { Name = "day", DataTypeName = "System.DayOfWeek", IsEnum = true });
            measure.Arguments.Add(new Argument { Name = "count", DataTypeName = "long", ByRef = true, Position = 1 });
            measure.Arguments.Add(new Argument { Name = "label", DataTypeName = "LPSTR", ByRef = true, Position = 2 });
            meter.Methods.Add(measure);
            // The enumeration is built from DayOfWeek, so it holds seven name and value pairs.
            meter.Enumerations.Add(new Enumeration(typeof(DayOfWeek)));
            Assert.True(meter.WriteComponent(defFile));

            var point = new Struct { Name = "Point" };
            point.Members.Add(new Member { Name = "x", DataTypeName = "int" });
            point.Members.Add(new Member { Name = "label", DataTypeName = "char*", ByRef = true, Position = 1 });
            // The struct goes into the same file as the component.
            Assert.True(point.WriteStruct(defFile));
            // Each member is emitted on its own "LIB" line, separated by commas with CRLF line
            // ends, and the list closes with "};".
            Assert.Equal("LIB STRUCT Point {\r\nLIB x,\r\nLIB label };\r\n", point.GenerateMETCALProcedureCode());

            // read back; the key lookup ignores case
            var back = Component.GetComponent(defFile, ComponentType.COM, "lab.meter");
            Assert.Equal("bench meter", back.Description);
            Assert.True(Component.IsDefined(defFile, ComponentType.COM, "Lab.Meter"));
            var prop = Assert.Single(back.Properties);
            // DataType resolves the stored type name to the System.Type.
            Assert.Equal(typeof(double), prop.DataType);
            Assert.Equal("channel", Assert.Single(prop.Arguments).Name);
            var meth = Assert.Single(back.Methods);
            Assert.Equal(typeof(double), meth.ReturnDataType);
            // an unmanaged by-ref type gets its '*' back; a pointer type name of the settings' list does not
            Assert.Equal(new[] { "System.DayOfWeek", "long*", "LPSTR" }, meth.Arguments.Select(a => a.DataTypeName));
            Assert.True(meth.Arguments[0].IsEnum);
            // Items hold values as strings, e.g. Monday maps to "1".
            var days = Component.GetEnumeration(defFile, "system.dayofweek");
            Assert.Equal(7, days.Items.Count);
            Assert.Contains(new KeyValuePair<string, string>("Monday", "1"), days.Items);
            var pointBack = Struct.GetStruct(defFile, "POINT");
            Assert.Equal(new[] { "int", "char*" }, pointBack.Members.Select(m => m.DataTypeName));
            Assert.True(pointBack.Members[1].ByRef);

            // a changed member replaces the stored component; the struct and the enumeration stay
            Assert.True(Component.ReplaceMethodReturnDataType(defFile, ComponentType.COM, "Lab.Meter", "Measure", "System.Int32"));
            Assert.Equal("System.Int32", Component.GetMethod(defFile, ComponentType.COM, "Lab.Meter", "measure").ReturnDataTypeName);
            var root = System.Xml.Linq.XDocument.Load(defFile).Root;
            // Exactly one element of each kind remains, so the replace did not add a second
            // component.
            Assert.Equal(new[] { "component", "enumeration", "struct" }, root.Elements().Select(e => e.Name.LocalName).OrderBy(n => n));

            // the data type map
            Assert.True(new DataType { Source = "int", Target = "System.Int32" }.WriteDataType(mapFile));
            Assert.True(new DataType { Source = "char*", Target = "System.String", TargetByRef = "System.Text.StringBuilder", IncludeConst = true }.WriteDataType(mapFile));
            // Writing int again, with IncludeConst false, is still accepted.
            Assert.True(new DataType { Source = "int", Target = "System.Int32", IncludeConst = false }.WriteDataType(mapFile));
            // Lookups read the map file from the folder dir.
            Assert.Equal("System.Int32", DllUtilities.ConvertUnmamagedTypeToNetType("int", false, dir));
            Assert.Equal("System.String", DllUtilities.ConvertUnmamagedTypeToNetType("char*", false, dir));
            // A type with no mapping yields an empty string, not null.
            Assert.Equal("", DllUtilities.ConvertUnmamagedTypeToNetType("double", false, dir));
            // The list starts with DataTypeMissing, then gives char* and its const form
            // (IncludeConst was true), int, and the struct from defFile both plain and as a
            // pointer.
            Assert.Equal(new[] { DllUtilities.DataTypeMissing, "char*", "const char*", "int", "struct Point", "struct Point*" },
                         DllUtilities.GetUnmanagedDataTypes(true, defFile));
            // CreateType needs a module to build the struct type into, so a run-only dynamic
            // assembly is made.
            var module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("FscTestStructs"), AssemblyBuilderAccess.Run).DefineDynamicModule("structs");
            var pointType = Struct.CreateType(defFile, "struct Point", module);
            // label is by-ref char*, yet its field type is string, the map's Target, not its
            // TargetByRef StringBuilder.
            Assert.Equal(new[] { typeof(int), typeof(string) }, pointType.GetFields().Select(f => f.FieldType));
        }

        /// <summary>
        /// Registered COM classes are read from HKEY_CLASSES_ROOT\CLSID (Mono keeps a registry of
        /// its own, so the test writes the keys): a class with a name, a server file and a ProgID
        /// is listed, preferring the version-independent ProgID; the others are left out.
        /// </summary>
        [Fact]
        public void ComUtilities_DiscoversRegisteredComponents()
        {
            // Fresh upper-case GUIDs in braces, so the keys cannot clash with existing classes.
            string meter = "{" + Guid.NewGuid().ToString().ToUpper() + "}", script = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            using (var clsid = Registry.ClassesRoot.CreateSubKey("CLSID"))
            {
                using (var key = clsid.CreateSubKey(meter))
                {
                    key.SetValue("", "Bench Meter");
                    // The meter class has a name, a server file, a ProgID and a
                    // version-independent ProgID; the script class below has a server of "scrobj"
                    // and no version-independent ProgID, and it must not be listed.
                    key.CreateSubKey("InprocServer32").SetValue("", @"C:\Lab\meter.dll");
                    key.CreateSubKey("ProgID").SetValue("", "Lab.Meter.2");
                    key.CreateSubKey("VersionIndependentProgID").SetValue("", "Lab.Meter");
                }
                using (var key = clsid.CreateSubKey(script))
                {
                    key.SetValue("", "Script Thing");
                    key.CreateSubKey("InprocServer32").SetValue("", "scrobj");
                    key.CreateSubKey("ProgID").SetValue("", "Lab.Script");
                }
            }

            // -1 means the completion event never fired.
            int complete = -1;
            DiscoveryCompleteEventHandler onComplete = (s, e) => complete = e.Count;
            ComUtilities.DiscoveryComplete += onComplete;
            try
            {
                // The assertions right after the call expect discovery and its completion event to
                // have finished before it returns.
                ComUtilities.DiscoverRegisteredCOMObjects();

                var found = ComUtilities.Components.Single(c => c.FriendlyName == "Bench Meter");
                Assert.Equal("Lab.Meter", found.ComponentName);
                Assert.Equal("VersionIndependentProgID", found.ComponentNameSource, ignoreCase: true); // Mono lowercases key names
                // The server path comes back in upper case.
                Assert.Equal(@"C:\LAB\METER.DLL", found.FileName);
                Assert.Equal("Bench Meter (Lab.Meter)", found.ToString());
                Assert.DoesNotContain(ComUtilities.Components, c => c.FriendlyName == "Script Thing");
                Assert.Equal(ComUtilities.Components.Count, complete);
            }
            finally
            {
                // The event is static, so the handler is removed to keep it out of other tests.
                ComUtilities.DiscoveryComplete -= onComplete;
                using (var clsid = Registry.ClassesRoot.OpenSubKey("CLSID", true))
                {
                    clsid.DeleteSubKeyTree(meter);
                    clsid.DeleteSubKeyTree(script);
                    // CLSID is removed only if these two classes were all it held.
                    if (clsid.SubKeyCount == 0)
                        Registry.ClassesRoot.DeleteSubKey("CLSID");
                }
            }
        }

        /// <summary>
        /// Searches all nested controls; Single throws unless exactly one control has that name.
        /// </summary>
        private static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Ten rounds of message handling with 10 ms sleeps, about 100 ms, so queued focus, Leave
        /// and timer messages run before the test goes on.
        /// </summary>
        private static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Moves the focus to a control, so the one that had it raises Leave (the wizard stores typed names then).</summary>
        private static void Type(Control field, string text, Control next)
        {
            // The field takes focus first, so moving to next raises its Leave.
            field.Focus();
            field.Text = text;
            next.Focus();
            Pump();
        }

        /// <summary>
        /// The editor's path (open the wizard, choose a manually defined new COM component, then
        /// enter it in the manual wizard), clicked through on real forms; the message box that
        /// confirms the write is answered by a timer.
        /// </summary>
        [Fact]
        public void Wizards_StepThroughManualDefinitionToWrittenFile()
        {
            // Message boxes are answered by StartModalBoxCloser, which records their text in
            // messages.
            string defFile = Path.Combine(NewTempDir(), "libraryfsc.xml");
            var messages = new List<string>();
            Exception failure = null;
            // The forms run on their own thread; an exception there would not fail the test, so it
            // is stored and rethrown after Join.
            var ui = new System.Threading.Thread(() =>
            {
                try
                {
                    var closer = StartModalBoxCloser(messages);

                    var wizard = new Wizard(defFile, ComponentType.COM);
                    wizard.Show();
                    Pump();
                    var next = Find<Button>(wizard, "btnNext");
                    // Next, choose manual generation, Next, keep the preset new component choice,
                    // Next; the last step closes the wizard with OK.
                    next.PerformClick();
                    Find<RadioButton>(wizard, "radManualGenerate").PerformClick();
                    next.PerformClick();
                    Assert.True(Find<RadioButton>(wizard, "radNewComponent").Checked);
                    next.PerformClick();
                    Pump();
                    Assert.Equal(DialogResult.OK, wizard.DialogResult);
                    Assert.Equal(ComponentType.COM, wizard.SelectedComponentType);
                    Assert.False(wizard.AutoGenerate);

                    var manual = new ManualWizard(defFile, wizard.SelectedComponentType, wizard.SelectedComponentName);
                    // Abort would mean the manual wizard could not set itself up from these
                    // choices.
                    Assert.NotEqual(DialogResult.Abort, manual.DialogResult);
                    manual.Show();
                    Pump();
                    // Mono's DataGridView makes no columns when a BindingSource that began without
                    // a list gets one later, so the argument grid is bound once to a typed list here.
                    var grid = Find<DataGridView>(manual, "gvPropMethArguments");
                    var gridSource = (BindingSource)grid.DataSource;
                    gridSource.DataSource = new List<Argument>();
                    grid.DataSource = null;
                    grid.DataSource = gridSource;

                    var alias = Find<TextBox>(manual, "txtAlias");
                    var memberName = Find<TextBox>(manual, "txtPropMethName");
                    var dataType = Find<ComboBox>(manual, "cbPropMethDataType");
                    // Leaving the name field stores the name, which then shows as the tree's first
                    // node.
                    Type(Find<TextBox>(manual, "txtComponentName"), "Lab.Meter", alias);
                    Find<TextBox>(manual, "txtDescription").Text = "bench meter";
                    Assert.Equal("Lab.Meter", Find<TreeView>(manual, "tvComponent").Nodes[0].Text);

                    // Before radMethod is clicked, a new member is a property; Range is later read
                    // back as one with read and write set.
                    Find<Button>(manual, "btnPropMethNew").PerformClick();
                    Type(memberName, "Range", dataType);
                    dataType.SelectedItem = "System.Double";
                    // Moving focus away commits the chosen data type.
                    alias.Focus();
                    Find<RadioButton>(manual, "radMethod").PerformClick();
                    Find<Button>(manual, "btnPropMethNew").PerformClick();
                    Type(memberName, "Measure", dataType);
                    dataType.SelectedItem = "System.Int32";
                    alias.Focus();
                    // The new argument row is given the name arg1 by the form, as the file later
                    // shows.
                    Find<Button>(manual, "btnPropMethNewArgument").PerformClick();
                    Pump();
                    Assert.Equal(1, grid.RowCount);

                    Find<Button>(manual, "btnOK").PerformClick();
                    Pump();
                    Assert.Equal(DialogResult.OK, manual.DialogResult);
                    // Stops the timer that answers message boxes before the thread ends.
                    closer.Stop();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            // The forms need a single-threaded apartment.
            ui.SetApartmentState(System.Threading.ApartmentState.STA);
            ui.Start();
            ui.Join();
            if (failure != null)
                throw new Exception("wizard run failed", failure);

            // The only message box seen is the one that confirms the write.
            Assert.Equal(new[] { "Component Definition Recorded" }, messages);
            var written = Component.GetComponent(defFile, ComponentType.COM, "Lab.Meter");
            Assert.Equal("bench meter", written.Description);
            // CanCreate is true although the form never set it.
            Assert.True(written.CanCreate);
            var range = Assert.Single(written.Properties);
            Assert.Equal("Range", range.Name);
            Assert.Equal("System.Double", range.DataTypeName);
            Assert.True(range.CanRead && range.CanWrite);
            var measure = Assert.Single(written.Methods);
            Assert.Equal("Measure", measure.Name);
            Assert.Equal("System.Int32", measure.ReturnDataTypeName);
            Assert.Equal("arg1", Assert.Single(measure.Arguments).Name);
        }
    }
}
