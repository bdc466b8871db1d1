/*
 * Hashes a string's bytes in Encoding.Default with MD5 and returns them as uppercase hex pairs
 * joined by dashes, 47 characters long.
 */
using System.Text;
using System.Security.Cryptography;

public sealed class clsMd5
{
    public string Encrypt(string originalData)
    {
        byte[] inputBytes, hashBytes;
        MD5CryptoServiceProvider md = new MD5CryptoServiceProvider();
        inputBytes = UnicodeEncoding.Default.GetBytes(originalData);
        hashBytes = md.ComputeHash(inputBytes);

        return System.BitConverter.ToString(hashBytes);
    }
}
