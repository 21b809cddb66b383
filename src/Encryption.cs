/*
 * Encrypts and decrypts text with Rijndael in ECB mode with PKCS7 padding and a fixed key,
 * exchanging the ciphertext as Base64. Encrypt returns a Base64 string, while Decrypt expects that
 * string as UTF-8 bytes and returns the plain text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

    public class Encryption
    {
        private string key = "PLACEHOLDER_KEY_0123456789ABCDEF";

        public Encryption()
        {
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="text">需要加密的文本</param>
        public string Encrypt(byte[] text)
        {
            // The bytes must be valid UTF-8 text to survive this decode and re-encode unchanged.
            string plainText = Encoding.UTF8.GetString(text);
            // The key must encode to 16, 24 or 32 bytes, or setting Key throws.
            byte[] keyArr = UTF8Encoding.UTF8.GetBytes(key);

            //待加密内容
            byte[] contentArr = UTF8Encoding.UTF8.GetBytes(plainText);

            var rDel = new RijndaelManaged();
            rDel.Key = keyArr;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = rDel.CreateEncryptor();
            // Example: 5 bytes pad to one 16-byte block, which becomes 24 Base64 characters.
            byte[] resultArray = cTransform.TransformFinalBlock(contentArr, 0, contentArr.Length);

            //密文
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }


        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="text">需要解密的密文</param>
        public string Decrypt(byte[] text)
        {
            string cipherText;
            string plainText = string.Empty;
            cipherText = Encoding.UTF8.GetString(text);
            byte[] keyArr = UTF8Encoding.UTF8.GetBytes(key);
            byte[] toDecryptArray = Convert.FromBase64String(cipherText);

            var rDel = new RijndaelManaged();

            rDel.Key = keyArr;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            // A wrong key or corrupted data usually fails the padding check and throws
            // CryptographicException; malformed Base64 throws FormatException earlier.
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            plainText = Encoding.UTF8.GetString(resultArray);
            return plainText;
        }
    }
