using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace MetConnect.Storage
{
    /// <summary>
    /// A licence record of the MetConnect database. It is kept encrypted with the database's key
    /// pair and is bound to the database (its identifier) and to the software serial number.
    /// </summary>
    public class MetcalLicense : IComparable<MetcalLicense>
    {
        public MetcalLicense(string softwareSerialNumber)
        {
            SoftwareSerialNumber = softwareSerialNumber;
        }

        public string SoftwareSerialNumber { get; set; }
        public string DatabaseIdentifier { get; set; }
        public int MaxUsers { get; set; }
        public DateTime LicenseAdded { get; set; }
        public string METCALVersion { get; set; }
        public string METCONVersion { get; set; }
        /// <summary>The last day the licence is valid; DateTime.MinValue for a licence that does not expire.</summary>
        public DateTime Expiration { get; set; }

        [JsonIgnore]
        public DateTime DatabaseAddedDate { get; set; }

        /// <summary>The licence as bytes, bound to the given database identifier.</summary>
        public byte[] Serialize(string databaseIdentifier)
        {
            DatabaseIdentifier = databaseIdentifier;
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this));
        }

        /// <summary>Orders by expiration date.</summary>
        public int CompareTo(MetcalLicense other) => Expiration.CompareTo(other?.Expiration ?? DateTime.MaxValue);
    }

    /// <summary>Reads licence records and licence files.</summary>
    public static class LicenseHelper
    {
        /// <summary>
        /// Decrypts a licence record with the database's private key. Null when the record is not
        /// bound to this database and software serial number.
        /// </summary>
        public static MetcalLicense Deserialize(byte[] data, string databaseIdentifier, string softwareSerialNumber, RSA privateKey)
        {
            var json = Encoding.UTF8.GetString(Selmetra.Calibration.Encryption.Encryption.DecryptWithPrivateKey(data, (RSACryptoServiceProvider)privateKey));
            var license = JsonConvert.DeserializeObject<MetcalLicense>(json);
            if (license == null
                || !string.Equals(license.DatabaseIdentifier, databaseIdentifier, StringComparison.OrdinalIgnoreCase)
                || !string.Equals(license.SoftwareSerialNumber, softwareSerialNumber, StringComparison.OrdinalIgnoreCase))
                return null;
            return license;
        }

        /// <summary>
        /// Reads the next licence of a licence file: one line of base64 data, encrypted for this
        /// database. Gives the licence and the record bytes, or (null, null) when the line is no
        /// licence for this database and serial number.
        /// </summary>
        public static (MetcalLicense, byte[]) DeserializeLicense(TextReader reader, string databaseIdentifier, string softwareSerialNumber, RSA privateKey)
        {
            var line = reader.ReadLine();
            while (line != null && string.IsNullOrWhiteSpace(line))
                line = reader.ReadLine();
            if (line == null)
                return (null, null);
            try
            {
                var content = Convert.FromBase64String(line.Trim());
                var license = Deserialize(content, databaseIdentifier, softwareSerialNumber, privateKey);
                return license == null ? (null, null) : (license, content);
            }
            catch (Exception)
            {
                return (null, null);
            }
        }
    }

    /// <summary>The data of a licence request that is sent to the vendor.</summary>
    public class LicenseRequestInfo
    {
        public string InstanceKey { get; set; }
        public string Module { get; set; }
        public string AppVersion { get; set; }
        public string PublicKey { get; set; }
        public string SerialNumber { get; set; }
        public string ProductCodes { get; set; }
        public string UserData { get; set; }
        public string MConVersion { get; set; }

        /// <summary>The request as base64 text, to paste into the vendor's request form.</summary>
        public string Serialize() => Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
    }
}
