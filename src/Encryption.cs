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
            string key_256 = Encoding.UTF8.GetString(text);
            byte[] keyArr = UTF8Encoding.UTF8.GetBytes(key);

            //待加密内容
            byte[] contentArr = UTF8Encoding.UTF8.GetBytes(key_256);

            var rDel = new RijndaelManaged();
            rDel.Key = keyArr;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = rDel.CreateEncryptor();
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
            string str;
            string str1 = string.Empty;
            str = Encoding.UTF8.GetString(text);
            byte[] keyArr = UTF8Encoding.UTF8.GetBytes(key);
            byte[] toEncryptArray = Convert.FromBase64String(str);

            var rDel = new RijndaelManaged();

            rDel.Key = keyArr;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            str1 = Encoding.UTF8.GetString(resultArray);
            return str1;
        }
    }
