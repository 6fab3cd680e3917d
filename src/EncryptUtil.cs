/*
 * Writes and reads text files, optionally passing their content through Rijndael. The cipher uses
 * a key built from the UTF-8 bytes of a constant string, ECB mode and PKCS7 padding, and stores
 * the ciphertext as Base64 text. Encrypt and Decrypt are static and share identical settings, so a
 * file written with encryption on must be read with it on.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class EncryptUtil
{
    public void CreateTextFile(string fileName, string strFileData, bool isEncryption)
    {
        string strData;
        if (isEncryption)
        {
            strData = Encrypt(strFileData);
        }
        else
        {
            strData = strFileData;
        }
        // File.CreateText replaces an existing file, and Base64 output keeps encrypted files
        // ASCII.
        StreamWriter sw = File.CreateText(fileName);
        sw.Write(strData);
        sw.Close();
    }

    public string LoadTextFile(string fileName,  bool isEncryption)
    {
        StreamReader sr = File.OpenText(fileName);
        var contentString = sr.ReadToEnd();
        sr.Close();
        // If this flag disagrees with how the file was written, Decrypt throws on text that is not
        // Base64 or on bad padding.
        if (isEncryption)
        {
            return Decrypt(contentString);
        }
        else
        {
            return contentString;
        }
    }


    public static string Encrypt(string toE) {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHARACTER_KEY_00");
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Key = keyArray;
        rijndael.Mode = CipherMode.ECB;
        rijndael.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rijndael.CreateEncryptor();
        // The pipeline is UTF-8 bytes, one padded final block transform, then Base64; an empty
        // string still yields one padded block.
        byte[] toEArray = System.Text.Encoding.UTF8.GetBytes(toE);
        byte[] resultArray = cTransform.TransformFinalBlock(toEArray, 0, toEArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string Decrypt(string toD)
    {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHARACTER_KEY_00");
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Key = keyArray;
        rijndael.Mode = CipherMode.ECB;
        rijndael.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rijndael.CreateDecryptor();
        // Decrypt reverses Encrypt: Base64 decode, decrypt and remove the padding, then UTF-8
        // decode.
        byte[] toDArray = Convert.FromBase64String(toD);
        byte[] resultArray = cTransform.TransformFinalBlock(toDArray, 0, toDArray.Length);
        return System.Text.Encoding.UTF8.GetString(resultArray);
    }
}
