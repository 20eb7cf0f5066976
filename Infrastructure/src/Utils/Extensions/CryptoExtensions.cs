using System;
using System.Security.Cryptography;
using System.Text;
using Infrastructure.Models.Api.SybevanOrderModel;
using Newtonsoft.Json;

namespace Infrastructure.Utils.Extensions
{
    /// <summary>
    /// AES-256-CBC with PKCS7 padding, key and IV from the app settings, output in base64; the
    /// server decrypts with the same pair.
    /// </summary>
    public static class CryptoExtensions
    {
        public static string SetMemberAuthKey(this string login, string password)
        {
            return Encrypt(login + ":" + password);
        }

        public static string AesEncrypt(this OrderDto order)
        {
            return Encrypt(JsonConvert.SerializeObject(order));
        }

        private static string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(AppConfiguration.EncryptionKey);
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), Encoding.UTF8.GetBytes(AppConfiguration.EncryptionVector), PaddingMode.PKCS7));
            }
        }
    }
}
