using System;
using System.Security.Cryptography;
using System.Text;

public static class Encryption {

	public static string Sha256(string text) {
		return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
	}
}
