/*
 * Encryption of the app's own values (the same TripleDES as ClsTripleDES) and the SHA-256 of a text
 * (hex, lower case) that closes the lines of the fiscal files.
 */
using System.Security.Cryptography;
using System.Text;

namespace Ponto_Digital_GPS
{
    public static class Crypto
    {
        public static string Encrypt(string texto)
        {
            return ClsTripleDES.Encrypt(texto);
        }

        public static string Decrypt(string textocifrado)
        {
            return ClsTripleDES.Decrypt(textocifrado);
        }

        public static string GenerateSHA256String(string texto)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(texto ?? string.Empty));
            StringBuilder resultado = new StringBuilder();
            foreach (byte b in hash) { resultado.Append(b.ToString("x2")); }
            return resultado.ToString();
        }
    }
}
