/*
 * Provides lazily created, process-wide access to a ResourceManager over the
 * "Selmetra.Metcal.Editor.Project.Resources" set in this assembly, returning strings and objects
 * by key. GetLoader builds the single instance under a lock on a sync object, and every GetString
 * and GetObject overload goes through it. The constants are resource keys, which the node property
 * attributes pass in.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace Selmetra.Metcal.Editor.Project
{
    /// <summary>
    ///    Strongly-typed and parameterized string resources.
    /// </summary>
    internal sealed class MetcalSR
    {
        /// <summary>
        /// Each constant's value is the resource key itself, so it can be used in attribute
        /// arguments, which must be compile-time constants.
        /// </summary>
        internal const string ExcludeFromPackage = "ExcludeFromPackage";
        internal const string ExcludeFromPackageDescription = "ExcludeFromPackageDescription";
        internal const string MainProcedure = "MainProcedure";
        internal const string MainProcedureDescription = "MainProcedureDescription";
        internal const string SectionedProcedure = "SectionedProcedure";
        internal const string SectionedProcedureDescription = "SectionedProcedure";

        /// <summary>
        /// The one shared instance; it stays null until the first GetLoader call creates it.
        /// </summary>
        private static MetcalSR loader;

        private ResourceManager resources;

        private static object s_InternalSyncObject;

        /// <summary>
        /// CompareExchange stores the new object only while the field is still null, so threads
        /// racing on first use all return the same lock object, and the extra objects are dropped.
        /// </summary>
        private static object InternalSyncObject
        {
            get
            {
                if (MetcalSR.s_InternalSyncObject == null)
                {
                    object value = new object();
                    Interlocked.CompareExchange(ref MetcalSR.s_InternalSyncObject, value, null);
                }
                return MetcalSR.s_InternalSyncObject;
            }
        }

        internal MetcalSR()
        {
            // GetType() is always MetcalSR because the class is sealed, so resources are looked up
            // in this class's own assembly.
            this.resources = new ResourceManager("Selmetra.Metcal.Editor.Project.Resources", base.GetType().Assembly);
        }

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both passed the outer test from each building one.
        /// </summary>
        private static MetcalSR GetLoader()
        {
            if (MetcalSR.loader == null)
            {
                lock (MetcalSR.InternalSyncObject)
                {
                    if (MetcalSR.loader == null)
                    {
                        MetcalSR.loader = new MetcalSR();
                    }
                }
            }
            return MetcalSR.loader;
        }

        /// <summary>
        /// A null culture makes ResourceManager use the current UI culture for the lookup.
        /// </summary>
        private static CultureInfo Culture
        {
            get
            {
                return null;
            }
        }
        public static ResourceManager Resources
        {
            get
            {
                return MetcalSR.GetLoader().resources;
            }
        }

        public static string GetString(string name, params object[] args)
        {
            MetcalSR sR = MetcalSR.GetLoader();
            if (sR == null)
            {
                return null;
            }
            string @string = sR.resources.GetString(name, MetcalSR.Culture);

            // Only formats when arguments are given, so GetString("Key") with no arguments returns
            // the text unchanged, braces included. Lookup uses the UI culture, but formatting uses
            // the current culture.
            if (args != null && args.Length != 0)
            {
                return string.Format(CultureInfo.CurrentCulture, @string, args);
            }
            return @string;
        }

        public static string GetString(string name)
        {
            MetcalSR sR = MetcalSR.GetLoader();
            if (sR == null)
            {
                return null;
            }
            return sR.resources.GetString(name, MetcalSR.Culture);
        }

        /// <summary>
        /// Overrides the lookup culture for this call only; a null culture here also falls back to
        /// the current UI culture.
        /// </summary>
        public static string GetString(string name, CultureInfo culture)
        {
            MetcalSR sR = MetcalSR.GetLoader();
            if (sR == null)
            {
                return null;
            }
            return sR.resources.GetString(name, culture);
        }

        public static object GetObject(string name)
        {
            MetcalSR sR = MetcalSR.GetLoader();
            if (sR == null)
            {
                return null;
            }
            return sR.resources.GetObject(name, MetcalSR.Culture);
        }
    }
}
