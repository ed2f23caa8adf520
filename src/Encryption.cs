/*
 * Hashes a string's UTF-8 bytes with SHA-256 and returns them as 64 lowercase hex characters.
 */
using System.Security.Cryptography;
using System.Text;

public static class Encryption {

	public static string Sha256(string text) {
		using (SHA256 sha = SHA256.Create()) {
			StringBuilder hex = new StringBuilder();
			foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(text))) {
				hex.Append(b.ToString("x2"));
			}
			return hex.ToString();
		}
	}
}
