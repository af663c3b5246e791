using System;
using System.Security.Cryptography;
using System.Text;

// AES with a fixed key and IV, so one text always encrypts the same way (saved keys are looked up by their encrypted names).
public class SimpleAES
{
	private static readonly byte[] m_key = Encoding.UTF8.GetBytes("FarawayOasisSaveKey_0123456789ab");
	private static readonly byte[] m_iv = Encoding.UTF8.GetBytes("FarawayOasis_IV_");

	public string Encrypt(string a_text)
	{
		if (string.IsNullOrEmpty(a_text))
			return a_text;
		using (Aes aes = Aes.Create())
		{
			aes.Key = m_key;
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(a_text), m_iv));
		}
	}

	public string Decrypt(string a_text)
	{
		if (string.IsNullOrEmpty(a_text))
			return a_text;
		using (Aes aes = Aes.Create())
		{
			aes.Key = m_key;
			return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(a_text), m_iv));
		}
	}
}
