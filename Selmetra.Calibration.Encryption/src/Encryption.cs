/*
 * Computes hex digests and performs symmetric and RSA encryption. MD5 works over bytes, streams,
 * files and strings, and SHA-1 hashes passwords joined with a suffix built from a user Guid. The
 * symmetric Encrypt and Decrypt use AES-CBC with a key from PasswordDeriveBytes and a fixed IV;
 * their string overloads use UTF-16 text and Base64. CreateServerCipherText exports an RSA key
 * pair from a machine key store and wraps it with the symmetric Encrypt under a passphrase built
 * from a db identifier. GetCryptoProvider unwraps it, so DecryptWithPrivateKey can reverse the
 * chunked output of EncryptWithPublicKey.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Selmetra.Calibration.Encryption
{
	public static class Encryption
	{
		#region Constants

		/// <summary>
		/// RSA modulus size in bits; 768 / 8 = 96 bytes, the size of every RSA output block and the
		/// basis of the chunk sizes below.
		/// </summary>
		private const Int32 KEY_SIZE = 768;
		private const Int32 PROVIDER_RSA_FULL = 1;
		private const String CONTAINER_NAME = "orx.Licensing(Development)";
		/// <summary>
		/// Its ASCII bytes form the AES IV, so it needs exactly 16 characters; because it is fixed,
		/// equal plaintexts under one key give equal ciphertext.
		/// </summary>
		private const String INIT_VECTOR = "@1b3F4e2C5fAg758";
		private const String HASH_ALGORITHM = "SHA1";

		#endregion

		#region Computation/Hashing

		public static String ComputeMD5(Byte[] data)
		{
			using (var hasher = MD5.Create())
			{
				// BitConverter yields dash-separated pairs, so removing the dashes leaves 32
				// uppercase hex digits for the 16-byte digest.
				return BitConverter.ToString(hasher.ComputeHash(data)).Replace("-", "");
			}
		}

		public static String ComputeMD5FromStream(Stream stream)
		{
			// The buffer is sized to the whole stream, so the stream must support Length, and its
			// length must fit the Int32 cast.
			var data = new Byte[stream.Length];
			stream.Read(data, 0, (Int32) stream.Length);
			return ComputeMD5(data);
		}
		
		public static String ComputeMD5ForFile(String file)
		{
			using (FileStream stream = File.OpenRead(file))
			{
				return ComputeMD5FromStream(stream);
			}
		}
		
		public static String HashPassword(String plaintextPassword, Guid userUID)
		{
			// A negative hash code sign-extends to 16 hex digits, a non-negative one gives 8; e.g.
			// 0x1A2B3C4D formats as "1A2B3C4D" and reverses to "D4C3B2A1" before being appended to
			// the password.
			Char[] hashSuffix = Convert.ToInt64(userUID.GetHashCode()).ToString("X8").ToCharArray();
			Array.Reverse(hashSuffix);
			String key = new String(hashSuffix);
			return GenerateSha1PasswordHash(plaintextPassword + key);
		}

		public static String GenerateSha1PasswordHash(String valueToEncrypt)
		{
			// Produces 40 uppercase hex digits for the 20-byte SHA-1 of the UTF-8 text.
			var sha1 = new SHA1CryptoServiceProvider();
			var data = sha1.ComputeHash(Encoding.UTF8.GetBytes(valueToEncrypt));
			var sb = new StringBuilder(data.Length*2);

			foreach (var value in data)
			{
				sb.AppendFormat("{0:X2}", value);
			}
            
			return sb.ToString();
		}
		    
		public static String Hash(Byte[] data)
		{
			return ComputeMD5(data);
		}

		public static String Hash(String data)
		{
			return Hash(Encoding.UTF8.GetBytes(data));
		}
		#endregion

		#region Helpers

		public static String CreateServerCipherText(String dbIdentifier)
		{
			// The same passphrase is rebuilt in GetCryptoProvider, so both calls must receive the
			// same identifier.
			String uncryptedMachineKeyXml = "<key>" + dbIdentifier + "</key>";

			// Step 1: Create key container (do this once for this system)
			// setup various cryptography settings in one place
			var cp = new CspParameters(PROVIDER_RSA_FULL);
			cp.KeyContainerName = CONTAINER_NAME;
			cp.Flags = CspProviderFlags.UseMachineKeyStore;
			cp.ProviderName = "Microsoft Strong Cryptographic Provider";

			RSACryptoServiceProvider rsaProvider;

			try
			{
				// Create the container
				rsaProvider = new RSACryptoServiceProvider(KEY_SIZE, cp);
			}
			catch
			{
				// If the shared container cannot be opened, a container named per identifier is
				// used; a second failure propagates without wrapping.
				cp.KeyContainerName = cp.KeyContainerName + dbIdentifier;
				rsaProvider = new RSACryptoServiceProvider(KEY_SIZE, cp);
			}

			// ToXmlString(true) includes the private parameters, so the returned cipher text holds
			// the full key pair.
			return Encrypt(rsaProvider.ToXmlString(true), uncryptedMachineKeyXml, "");
		}

		public static RSACryptoServiceProvider GetCryptoProvider(String dbIdentifier, String cipherText)
		{
			String uncryptedMachineKeyXml = "<key>" + dbIdentifier + "</key>";
			var rsaProvider = new RSACryptoServiceProvider();
			// A different identifier derives a different AES key, so the key XML is not recovered.
			rsaProvider.FromXmlString(Decrypt(cipherText, uncryptedMachineKeyXml, ""));
			return rsaProvider;
		}

		public static String DecryptWithPrivateKey(String cipherText, RSACryptoServiceProvider rsaCryptoServiceProvider)
		{
			Byte[] decryptedBytes = DecryptWithPrivateKey(Convert.FromBase64String(cipherText), rsaCryptoServiceProvider);
			// The plaintext bytes are read as UTF-16, matching the Encoding.Unicode used by the
			// other string overloads.
			return Encoding.Unicode.GetString(decryptedBytes);
		}

		public static Byte[] DecryptWithPrivateKey(Byte[] cipherText, RSACryptoServiceProvider rsaCryptoServiceProvider)
		{
		
			try
			{
				// Each 96-byte block is one RSA output of the 768-bit key; e.g. 384 input bytes
				// give 4 iterations. Integer division means only whole 96-byte blocks are
				// decrypted.
				int decryptBlockSize = 96;
				int cipherTextLength = cipherText.Length;
				int numIterations = cipherTextLength / decryptBlockSize;

				var outputBytes = new List<Byte>();

				for (int i = 0; i < numIterations; i++)
				{
					//compute bounds and copy only the bytes we need for this round
					int iLength = (cipherTextLength - (decryptBlockSize * i) > decryptBlockSize) ? decryptBlockSize : (cipherTextLength - (decryptBlockSize * i));

					var cipherTextSubset = new Byte[iLength];
					Buffer.BlockCopy(cipherText, (decryptBlockSize * i), cipherTextSubset, 0, iLength);

					// false selects PKCS#1 v1.5 padding, the same as EncryptWithPublicKey.
					Byte[] decryptedChunk = rsaCryptoServiceProvider.Decrypt(cipherTextSubset, false);

					outputBytes.AddRange(decryptedChunk);
				}

				return outputBytes.ToArray();

			}
			catch (Exception e)
			{
				throw new EncryptionException("There was an error during decryption.", e);
			}
		}

		public static String Encrypt(
			String plainText,
			String passPhrase,
			String saltValue = "")
		{
			// Fixes SHA1 derivation, 2 iterations, the built-in IV and a 256-bit key; Decrypt uses
			// the same values so the two round-trip.
			return Convert.ToBase64String(Encrypt(Encoding.Unicode.GetBytes(plainText), passPhrase, saltValue, HASH_ALGORITHM, 2, INIT_VECTOR, 256));
		}

		public static String Decrypt(
			String cipherText,
			String passPhrase,
			String saltValue = "")
		{
			Byte[] decryptedBytes = Decrypt(Convert.FromBase64String(cipherText), passPhrase, saltValue, HASH_ALGORITHM, 2, INIT_VECTOR, 256);
			return Encoding.Unicode.GetString(decryptedBytes);
		}

		public static Byte[] Encrypt(
			Byte[] plainText,
			String passPhrase,
			String saltValue = "",
			String hashAlgorithm = HASH_ALGORITHM,
			Int32 passwordIterations = 2,
			String initVector = INIT_VECTOR,
			Int32 keySize = 256)
		{
			try
			{
				Byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
				Byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
				// The same passphrase, salt, algorithm and iteration count always derive the same
				// keySize / 8 bytes (32 for 256), which is what lets Decrypt rebuild the key.
				var derivedPassword = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
				var keyBytes = derivedPassword.GetBytes(keySize / 8);

				ICryptoTransform encryptor;

				// The provider is disposed once the transform exists; the transform itself stays
				// usable.
				using (var aesCryptoProvider = new AesCryptoServiceProvider { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 })
				{
					encryptor = aesCryptoProvider.CreateEncryptor(keyBytes, initVectorBytes);
				}

				var outputStream = new MemoryStream();

				using (var cryptoStream = new CryptoStream(outputStream, encryptor, CryptoStreamMode.Write))
				{
					cryptoStream.Write(plainText, 0, plainText.Length);


					// Writes the last PKCS7-padded block before the buffer is read. Output is the
					// input rounded up to a multiple of 16: 10 bytes become 16, 16 become 32.
					cryptoStream.FlushFinalBlock();

					return outputStream.ToArray();

				}
			}
			catch (Exception ex)
			{
				throw new EncryptionException("There was an error during encryption.", ex);
			}
		}

		public static Byte[] Decrypt(
			Byte[] cipherTextBytes,
			String passPhrase,
			String saltValue = "",
			String hashAlgorithm = HASH_ALGORITHM,
			Int32 passwordIterations = 2,
			String initVector = INIT_VECTOR,
			Int32 keySize = 256)
		{
			try
			{
				Byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
				Byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
				var derivedPassword = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
				var keyBytes = derivedPassword.GetBytes(keySize / 8);

				ICryptoTransform decryptor;

				using (var aesCryptoProvider = new AesCryptoServiceProvider{Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7})
				{
					decryptor = aesCryptoProvider.CreateDecryptor(keyBytes, initVectorBytes);
				}

				using (var cryptoStream = new CryptoStream(new MemoryStream(cipherTextBytes), decryptor, CryptoStreamMode.Read))
				{
				
					// Padded plaintext is never longer than its ciphertext, so this buffer
					// suffices. Reading continues until the stream returns 0, then the result is
					// trimmed to the bytes actually produced.
					var plainTextBytes = new Byte[cipherTextBytes.Length];
					var decryptedByteCount = 0;
					int read;
					while ((read = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
					{
						decryptedByteCount += read;
					}
					var bytes = new Byte[decryptedByteCount];
					Array.Copy(plainTextBytes, bytes, bytes.Length);
					
					return bytes;
				}
			}
			catch (Exception ex)
			{
                throw new EncryptionException("There was an error during decryption.", ex);
			}
		}

		public static Byte[] EncryptWithPublicKey(Byte[] Data, String PublicKeyXml)
		{
			try
			{
				// FromXmlString replaces the generated key, and the chunk arithmetic assumes the
				// supplied key is 768 bits.
				using (var rsa = new RSACryptoServiceProvider(KEY_SIZE))
				{
					rsa.FromXmlString(PublicKeyXml);

					// 96 - 42 = 54 plaintext bytes per chunk, each encrypting to one 96-byte
					// block.
					int encryptBlockSize = (KEY_SIZE / 8) - 42;
					int dataLength = Data.Length;
					int numIterations = dataLength / encryptBlockSize;

					var outputBytes = new List<Byte>();

					// Runs numIterations + 1 times so the remainder gets its own chunk; e.g. 200
					// bytes give chunks 54, 54, 54, 38 and 384 output bytes, while 108 bytes give
					// 54, 54 and an empty third chunk.
					for (int i = 0; i <= numIterations; i++)
					{
						//compute bounds and copy only the bytes we need for this round
						int iLength = (dataLength - (encryptBlockSize * i) > encryptBlockSize) ? encryptBlockSize : (dataLength - (encryptBlockSize * i));

						var dataSubset = new Byte[iLength];
						Buffer.BlockCopy(Data, (encryptBlockSize * i), dataSubset, 0, iLength);

						Byte[] encryptedChunk = rsa.Encrypt(dataSubset, false);

						outputBytes.AddRange(encryptedChunk);
					}

					return outputBytes.ToArray();

				}
			}
			catch (Exception e)
			{
				throw new EncryptionException("There was an error during encryption.", e);
			}
		}

		#endregion
	}
}
