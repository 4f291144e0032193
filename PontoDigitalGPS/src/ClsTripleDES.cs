/*
 * TripleDES (CBC, PKCS7) of the app's own values: user passwords, auto-login, QR payloads and
 * settings. The text goes in as UTF-8 and comes out as Base64. Decrypt answers "" for a value it
 * cannot decrypt.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Ponto_Digital_GPS
{
    public static class ClsTripleDES
    {
        // chave e vetor próprios do projeto
        private static readonly byte[] Chave = Encoding.ASCII.GetBytes("PontoDigitalGPS-Chave-24");
        private static readonly byte[] Vetor = Encoding.ASCII.GetBytes("PdGps-IV");

        public static string Encrypt(string texto)
        {
            using (TripleDES algoritmo = TripleDES.Create())
            {
                algoritmo.Key = Chave;
                algoritmo.IV = Vetor;
                byte[] dados = Encoding.UTF8.GetBytes(texto ?? string.Empty);
                using (ICryptoTransform cifra = algoritmo.CreateEncryptor())
                {
                    return Convert.ToBase64String(cifra.TransformFinalBlock(dados, 0, dados.Length));
                }
            }
        }

        public static string Decrypt(string textocifrado)
        {
            try
            {
                byte[] dados = Convert.FromBase64String(textocifrado ?? string.Empty);
                using (TripleDES algoritmo = TripleDES.Create())
                {
                    algoritmo.Key = Chave;
                    algoritmo.IV = Vetor;
                    using (ICryptoTransform cifra = algoritmo.CreateDecryptor())
                    {
                        return new UTF8Encoding(false, true).GetString(cifra.TransformFinalBlock(dados, 0, dados.Length));
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
