using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES-256 in CBC mode. The key is derived from the password with PBKDF2 and a random salt; the
/// salt and IV are kept in front of the cipher text, all as Base64.
/// </summary>
public class AES
{
	private const int SALT_SIZE = 16;
	private const int IV_SIZE = 16;
	private const int ITERATIONS = 10000;

	public static string Encrypt (string value, string password)
	{
		byte[] salt = RandomNumberGenerator.GetBytes (SALT_SIZE);
		byte[] iv = RandomNumberGenerator.GetBytes (IV_SIZE);

		using (Aes aes = Aes.Create ())
		{
			aes.Key = Key (password, salt);
			byte[] cipher = aes.EncryptCbc (Encoding.UTF8.GetBytes (value), iv);

			byte[] data = new byte[SALT_SIZE + IV_SIZE + cipher.Length];
			salt.CopyTo (data, 0);
			iv.CopyTo (data, SALT_SIZE);
			cipher.CopyTo (data, SALT_SIZE + IV_SIZE);
			return Convert.ToBase64String (data);
		}
	}

	public static string Decrypt (string data, string password)
	{
		byte[] bytes = Convert.FromBase64String (data);
		byte[] salt = bytes [0..SALT_SIZE];
		byte[] iv = bytes [SALT_SIZE..(SALT_SIZE + IV_SIZE)];

		using (Aes aes = Aes.Create ())
		{
			aes.Key = Key (password, salt);
			return Encoding.UTF8.GetString (aes.DecryptCbc (bytes [(SALT_SIZE + IV_SIZE)..], iv));
		}
	}

	private static byte[] Key (string password, byte[] salt)
	{
		return Rfc2898DeriveBytes.Pbkdf2 (password, salt, ITERATIONS, HashAlgorithmName.SHA256, 32);
	}
}
