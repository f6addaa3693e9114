/*
 * Encrypt and Decrypt share CreateAes, which derives the key and IV from the three strings on
 * every call, so a ciphertext decrypts only with the same passphrase, salt and init-vector
 * strings. Decrypt reports any failure as EncryptionException, while errors in Encrypt pass
 * through unwrapped. HashPassword and the file hash both end in ToHex, and the key-pair members
 * only forward to the other Encryption class.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Selmetra.Calibration.Encryption.FIPS
{
	/// <summary>
	/// The encryption helpers in the form that uses only FIPS-approved algorithms: AES with an
	/// explicit initialisation vector, PBKDF2 key derivation and SHA-256 hashes. The key pair
	/// helpers are the ones of <see cref="Selmetra.Calibration.Encryption.Encryption"/>.
	/// </summary>
	public static class Encryption
	{
		/// <summary>
		/// Changing this count changes every derived key, so text encrypted with the old count no
		/// longer decrypts.
		/// </summary>
		private const Int32 KEY_ITERATIONS = 1000;

		public static String Encrypt(String plainText, String passPhrase, String saltValue, String initVector)
		{
			using (var aes = CreateAes(passPhrase, saltValue, initVector))
			using (var encryptor = aes.CreateEncryptor())
			{
				Byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length));
			}
		}

		public static String Decrypt(String cipherText, String passPhrase, String saltValue, String initVector)
		{
			try
			{
				using (var aes = CreateAes(passPhrase, saltValue, initVector))
				using (var decryptor = aes.CreateDecryptor())
				{
					Byte[] cipherBytes = Convert.FromBase64String(cipherText);
					return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
				}
			}
			catch (Exception e)
			{
				// Bad Base64, a wrong passphrase, salt or IV (usually seen as a padding error) and
				// a null cipher text all end here, with the original error kept as the inner
				// exception.
				throw new EncryptionException("There was an error during decryption.", e);
			}
		}

		/// <summary>The password hash that the database keeps: SHA-256 of the password and a suffix made from the user's uid.</summary>
		public static String HashPassword(String plaintextPassword, Guid userUID)
		{
			// A negative hash code is sign-extended to Int64, so X8 then yields 16 digits instead
			// of 8: 255 gives 000000FF, reversed to FF000000, while -1 gives sixteen Fs.
			Char[] hashSuffix = Convert.ToInt64(userUID.GetHashCode()).ToString("X8").ToCharArray();
			Array.Reverse(hashSuffix);
			return ComputeHash(Encoding.UTF8.GetBytes(plaintextPassword + new String(hashSuffix)));
		}

		/// <summary>SHA-256 of the data as upper-case hex.</summary>
		public static String ComputeHash(Byte[] data)
		{
			using (var sha = SHA256.Create())
			{
				return ToHex(sha.ComputeHash(data));
			}
		}

		public static String ComputeHashForFile(String file)
		{
			using (var sha = SHA256.Create())
			using (FileStream stream = File.OpenRead(file))
			{
				return ToHex(sha.ComputeHash(stream));
			}
		}

		public static String CreateServerCipherText(String dbIdentifier) =>
			Selmetra.Calibration.Encryption.Encryption.CreateServerCipherText(dbIdentifier);

		public static RSACryptoServiceProvider GetCryptoProvider(String dbIdentifier, String cipherText) =>
			Selmetra.Calibration.Encryption.Encryption.GetCryptoProvider(dbIdentifier, cipherText);

		public static Byte[] EncryptWithPublicKey(Byte[] data, String publicKeyXml) =>
			Selmetra.Calibration.Encryption.Encryption.EncryptWithPublicKey(data, publicKeyXml);

		private static Aes CreateAes(String passPhrase, String saltValue, String initVector)
		{
			var aes = Aes.Create();
			aes.KeySize = 256;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			using (var sha = SHA256.Create())
			{
				// Null salt or init-vector strings are hashed as empty text; hashing the salt
				// string gives PBKDF2 a 32-byte salt whatever the string's length.
				Byte[] salt = sha.ComputeHash(Encoding.UTF8.GetBytes(saltValue ?? String.Empty));
				using (var derive = new Rfc2898DeriveBytes(passPhrase, salt, KEY_ITERATIONS))
				{
					aes.Key = derive.GetBytes(32);
				}
				Byte[] iv = new Byte[16];
				// AES needs a 16-byte IV, so only the first half of the 32-byte digest is kept.
				Array.Copy(sha.ComputeHash(Encoding.UTF8.GetBytes(initVector ?? String.Empty)), iv, 16);
				aes.IV = iv;
			}
			return aes;
		}

		private static String ToHex(Byte[] data)
		{
			var sb = new StringBuilder(data.Length * 2);
			foreach (var value in data)
			{
				// Two upper-case digits per byte, so a 32-byte SHA-256 digest becomes 64
				// characters; byte 10 gives 0A.
				sb.AppendFormat("{0:X2}", value);
			}
			return sb.ToString();
		}
	}
}
