using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZalsaNia.Kernel.SX.Cryptography
{
	/// <summary>
	/// AES encryption of the secrets the product keeps in its settings (passwords), with a key fixed in the product
	/// (the SHA-256 of this type's name), so that the product reads them back.
	/// </summary>
	public static class AES
	{
		#region Fields

		private static readonly byte[] key;

		#endregion

		#region Constructors

		static AES()
		{
			using (SHA256 lSha = SHA256.Create())
				key = lSha.ComputeHash(Encoding.UTF8.GetBytes(typeof(AES).FullName));
		}

		#endregion

		#region Methods

		/// <summary>
		/// Encrypts inText (UTF-8) with AES-256-CBC and a random IV; returns Base64 of the IV followed by the cipher
		/// text.
		/// </summary>
		public static string Encrypt(string inText)
		{
			using (Aes lAes = Aes.Create())
			{
				lAes.Key = key;
				lAes.GenerateIV();
				using (MemoryStream lStream = new MemoryStream())
				{
					lStream.Write(lAes.IV, 0, lAes.IV.Length);
					using (CryptoStream lCrypto = new CryptoStream(lStream, lAes.CreateEncryptor(), CryptoStreamMode.Write))
					{
						byte[] lBytes = Encoding.UTF8.GetBytes(inText);
						lCrypto.Write(lBytes, 0, lBytes.Length);
					}
					return Convert.ToBase64String(lStream.ToArray());
				}
			}
		}

		#endregion
	}
}
