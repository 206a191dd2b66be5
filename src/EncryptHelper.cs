/*
 * String crypto helpers. AES in CBC mode with a fixed key and IV turns text into Base64 and back,
 * and LocalCache uses it for every stored value. MD5 gives a lowercase hex digest. A DES pair in
 * ECB mode converts to and from hex with a key the caller supplies. Every call builds a new cipher
 * object, so the only shared state is the two readonly strings.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class EncryptHelper
{
    private static readonly string sKEY = "PLACEHOLDER_KEY_32_CHARACTERS_XX";
    private static readonly string sIV = "4rZymEMfa/PpeJ89qY4gyA==";

    public static string Decrypt(string encString)
    {
        RijndaelManaged aes = new RijndaelManaged();
        aes.Padding = PaddingMode.PKCS7;
        aes.Mode = CipherMode.CBC;
        aes.KeySize = 128;
        aes.BlockSize = 128;

        byte[] key = Encoding.UTF8.GetBytes(sKEY);
        // The IV must decode to 16 bytes to match the 128-bit block size set above.
        byte[] iv = Convert.FromBase64String(sIV);

        var decryptor = aes.CreateDecryptor(key, iv);
        byte[] encs = Convert.FromBase64String(encString); // input will be in Base64

        // The buffer is as long as the ciphertext, which exceeds the plaintext because PKCS7 adds
        // 1 to 16 bytes. The unused tail stays zero.
        byte[] data = new byte[encs.Length];
        MemoryStream ms = new MemoryStream(encs);
        CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);

        cs.ReadAtLeast(data, data.Length, false);

        // For example, "5" encrypts to one 16-byte block. Decrypting gives one byte followed by 15
        // zero bytes, and TrimEnd removes them to return "5".
        return Encoding.UTF8.GetString(data).TrimEnd('\0');
    }

    // Encrypt
    public static string Encrypt(string rawString)
    {
        RijndaelManaged aes = new RijndaelManaged();
        aes.Padding = PaddingMode.PKCS7;
        aes.Mode = CipherMode.CBC;
        aes.KeySize = 128;
        aes.BlockSize = 128;

        byte[] key = Encoding.UTF8.GetBytes(sKEY);
        byte[] iv = Convert.FromBase64String(sIV);

        var encryptor = aes.CreateEncryptor(key, iv);

        MemoryStream ms = new MemoryStream();

        CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
        byte[] data = Encoding.UTF8.GetBytes(rawString);

        cs.Write(data, 0, data.Length);
        // FlushFinalBlock writes the padded last block. Output is 16 × (n / 16 + 1) bytes for n
        // input bytes, so a 16-byte input becomes 32 bytes.
        cs.FlushFinalBlock();

        return Convert.ToBase64String(ms.ToArray());
    }

    public static string GetHash(string key)
    {
        byte[] md5buf = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < md5buf.Length; i++)
        {
            // "x2" gives two lowercase hex digits per byte, so the 16-byte digest becomes a
            // 32-character string.
            sb.Append(md5buf[i].ToString("x2"));
        }

        return sb.ToString();
    }

    public static string EncryptForDES(string message, string key)
    {
        using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(message);
            // DES takes an 8-byte key, so the UTF-8 form of key must be exactly 8 bytes or the
            // setter throws. In ECB mode the IV is not used.
            des.Key = System.Text.Encoding.UTF8.GetBytes(key);
            des.IV = System.Text.Encoding.UTF8.GetBytes(key);
            des.Mode = CipherMode.ECB;

            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(bytes, 0, bytes.Length);
                    cs.FlushFinalBlock();
                    cs.Close();
                }

                // DecryptForDES reverses this with StringExt.HexStringToByteArray.
                string hexString = StringExt.ByteArrayToHexString(ms.ToArray());

                ms.Close();
                return hexString;
            }
        }
    }

    public static string DecryptForDES(string message, string key)
    {
        byte[] bytes = StringExt.HexStringToByteArray(message);
        using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
        {
            des.Key = System.Text.Encoding.UTF8.GetBytes(key);
            des.IV = System.Text.Encoding.UTF8.GetBytes(key);
            des.Mode = CipherMode.ECB;

            using (MemoryStream ms = new MemoryStream())
            {
                // The decryptor works in write mode: ciphertext goes in, and plaintext collects in
                // ms once FlushFinalBlock removes the padding.
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(bytes, 0, bytes.Length);
                    cs.FlushFinalBlock();
                    cs.Close();
                }
                string str = System.Text.Encoding.UTF8.GetString(ms.ToArray());

                ms.Close();
                return str;
            }
        }
    }
}
