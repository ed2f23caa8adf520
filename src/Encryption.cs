using System.Security.Cryptography;
using System.Text;

public static class Encryption {

	/// <summary>
	/// Lower-case hex of the SHA-256 of the text's UTF-8 bytes.
	/// </summary>
	public static string Sha256(string text) {
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder sb = new StringBuilder(hash.Length * 2);
		foreach (byte b in hash) {
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
