/*
 * Holds one VISA ResourceManager in a static field that all callers share. It is created on first
 * use, and CloseResourceManager disposes it and clears the field so the next use builds a new one.
 * Any exception is rethrown wrapped in SelmetraCommException, so the methods either return true or
 * throw.
 */
using NationalInstruments.Visa;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selmetra.Communications.Helpers
{
    public static class VisaHelper
    {
        #region Private Members

        private static ResourceManager _rm;

        #endregion

        #region Static Methods
        public static bool CloseResourceManager()
        {
            try
            {
                _rm?.Dispose();
                _rm = null;
                return true;
            }
            catch (Exception e)
            {
                throw new SelmetraCommException(e);
            }
        }

        /// <summary>
        /// Safe to call repeatedly: an existing manager is reused. Each call still rebuilds the
        /// vendor and version text in interfaceInfo.
        /// </summary>
        public static bool InitializeResourceManager(out string interfaceInfo)
        {
            try
            {
                // Create VISA resource manager
                if (_rm == null) _rm = new ResourceManager();

                var sb = new StringBuilder();
                sb.Append("Manufacturer: " + _rm.ManufacturerName + "; ");
                sb.Append($"Manufacturer ID: {_rm.ManufacturerId}; ");
                sb.Append($"Implementation version: {_rm.ImplementationVersion}; ");
                sb.Append($"Specification version: {_rm.SpecificationVersion}; ");

                interfaceInfo = sb.ToString().Trim();
                return true;
            }
            catch (Exception e)
            {
                throw new SelmetraCommException(e);
            }
        }

        /// <summary>
        /// Ensures the manager exists first, so no separate initialize call is needed. The default
        /// filter "?*" is the VISA pattern that matches every resource.
        /// </summary>
        public static IEnumerable<string> GetResourceIds(string filter = "?*")
        {
            try
            {
                InitializeResourceManager(out var interfaceInfo);
                return _rm.Find(filter);
            }
            catch (Exception e)
            {
                throw new SelmetraCommException(e);
            }
        }
        #endregion
    }
}
