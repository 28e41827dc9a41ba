/*
 * Encrypts bytes or UTF-8 text with Rijndael (CBC, 256-bit blocks, PKCS7 padding) into Base64, and
 * Decrypt reverses it. Both directions build the same cipher from the same key and IV, so Decrypt
 * accepts only text Encrypt produced.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;


public static class AES
{
    private const string SaltKey = "YOUR-32-CHARACTER-ENCRYPTION-KEY";
    private const string VIKey = "";

    public static int KeyLength = 256;

    public static string Encrypt(byte[] value)
    {
        byte[] keyBytes = Enumerable.Repeat<byte>(0, 32).ToArray();
        byte[] saltValueBytes = Encoding.UTF8.GetBytes(SaltKey);

        var mRijndael = new RijndaelManaged
        {
            Mode = CipherMode.CBC,
            BlockSize = 256,
            Padding = PaddingMode.PKCS7
        };

        // The UTF-8 bytes of SaltKey are the cipher key and keyBytes is the IV, whose 32 bytes
        // must match the 256-bit block size.
        ICryptoTransform encryptor = mRijndael.CreateEncryptor(saltValueBytes, keyBytes);

        using (var msEncrypt = new MemoryStream())
        {
            using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
            {

                csEncrypt.Write(value, 0, value.Length);
                // Emits the final padded block. Example: 5 input bytes pad to one 32-byte block,
                // which Base64 renders as 44 characters.
                csEncrypt.FlushFinalBlock();
                csEncrypt.Close();
                msEncrypt.Close();

                return Convert.ToBase64String(msEncrypt.ToArray());
            }
        }
    }

    public static string Encrypt(string value)
    {
        var result = Encrypt(Encoding.UTF8.GetBytes(value));
        return result;
    }

    public static string Decrypt(string value)
    {
        byte[] keyBytes = Enumerable.Repeat<byte>(0, 32).ToArray();
        // Throws FormatException when the input is not valid Base64.
        byte[] buffer = Convert.FromBase64String(value);
        byte[] saltValueBytes = Encoding.UTF8.GetBytes(SaltKey);

        var mRijndael = new RijndaelManaged
        {
            Mode = CipherMode.CBC,
            BlockSize = 256,
            Padding = PaddingMode.PKCS7
        };

        ICryptoTransform decryptor = mRijndael.CreateDecryptor(saltValueBytes, keyBytes);

        using (var msEncrypt = new MemoryStream(buffer))
        {
            using (var csEncrypt = new CryptoStream(msEncrypt, decryptor, CryptoStreamMode.Read))
            {
                // Plaintext is never longer than its ciphertext, so this buffer is large enough.
                var fromEncrypt = new byte[buffer.Length];
                var read = csEncrypt.Read(fromEncrypt, 0, fromEncrypt.Length);

                msEncrypt.Close();
                csEncrypt.Close();

                // Decodes only the bytes read, then strips trailing NUL characters.
                return Encoding.UTF8.GetString(fromEncrypt, 0, read).TrimEnd("\0".ToCharArray());
            }
        }
    }
}
