/*
 * Encrypts and decrypts strings with an eight-cycle TEA block cipher. The key string is hashed to
 * MD5 hex and parsed into four 32-bit words. Text is split into 8-byte blocks, each read as two
 * little-endian uints, transformed by code or decode, and written back. Encrypt emits lowercase
 * hex, while Decrypt parses hex, restores the characters and strips the zero padding. If anything
 * throws, either method logs the error and returns an empty string.
 */
using System;
using System.Security.Cryptography;
using System.Linq;
using System.Text;
using UnityEngine;

public sealed class TEA : iTEA
{
    public string Encrypt(string Data, string Key)
    {
        try
        {
            //Convert Input Key to an array of 128 bits
            clsMd5 md5 = new clsMd5();

            // The key is never used directly; its MD5 hex string, dashes included, is passed to
            // FormatKey.
            uint[] CodedKey = this.FormatKey(md5.Encrypt(Key));

            //Convert the text to encrypt into an array of Bytes
            Byte[] InputBytes = System.Text.Encoding.ASCII.GetBytes(Data);

            //Pad the Byte Array to ensure that the length is a whole multiple of 8 (64Bits)
            if (InputBytes.Length % 8 != 0)
            {
                int OriginalByteCount = InputBytes.Length;
                // This rounds the length up to the next multiple of 8, so 13 bytes become 16 and
                // the three added bytes are zero.
                while (OriginalByteCount % 8 != 0) { OriginalByteCount++; }
                InputBytes = (Byte[])ArrayHelper.ReDimPreserve(InputBytes, OriginalByteCount);
            }
            string result = string.Empty;
            uint[] Block = new uint[2];

            for (int i = 0; i < InputBytes.Length; i += 8)
            {
                Block[0] = this.ConvertBytesToUInt(InputBytes[i], InputBytes[i + 1], InputBytes[i + 2], InputBytes[i + 3]);
                Block[1] = this.ConvertBytesToUInt(InputBytes[i + 4], InputBytes[i + 5], InputBytes[i + 6], InputBytes[i + 7]);
                this.code(Block, CodedKey);
                // Each block adds 16 hex characters, so "abc", padded to 8 bytes, encrypts to 16
                // characters.
                result += this.ConvertUIntToHexString(Block[0]) + this.ConvertUIntToHexString(Block[1]);
            }

            return result;

        }
        catch (Exception Ex)
        {
            Debug.LogError(Ex.Message);
            return string.Empty;
        }
    }
    /// <summary>
    /// Decrypts a string encrypted with the TEA algorithm
    /// </summary>
    /// <param name="Data">String to be decrypted</param>
    /// <param name="Key">Decryption Key</param>
    /// <returns>Unencrypted string</returns>
    public string Decrypt(string Data, string Key)
    {
        try
        {
            //Convert Input Key to an array of 128 bits
            clsMd5 md5 = new clsMd5();
            uint[] CodedKey = this.FormatKey(md5.Encrypt(Key));

            int discarded = 0;
            // Converts the hex text back to bytes; the discarded count is not used.
            Byte[] InputBytes = HexEncoding.GetBytes(Data, out discarded);

            //Pad the Byte Array to ensure that the length is a whole multiple of 8 (64Bits)
            if (InputBytes.Length % 8 != 0)
            {
                int OriginalByteCount = InputBytes.Length;
                while (OriginalByteCount % 8 != 0) { OriginalByteCount++; }
                // Zero-pads the byte count to a multiple of 8 so the block loop never reads past
                // the end.
                InputBytes = (Byte[])ArrayHelper.ReDimPreserve(InputBytes, OriginalByteCount);
            }

            string output = string.Empty;
            uint[] block = new uint[2];

            for (int i = 0; i < InputBytes.Length; i += 8)
            {
                block[0] = this.ConvertBytesToUInt(InputBytes[i], InputBytes[i + 1], InputBytes[i + 2], InputBytes[i + 3]);
                block[1] = this.ConvertBytesToUInt(InputBytes[i + 4], InputBytes[i + 5], InputBytes[i + 6], InputBytes[i + 7]);
                this.decode(block, CodedKey);
                output += this.ConvertUIntToString(block[0]) + this.ConvertUIntToString(block[1]);
            }

            // Removes the zero bytes added by Encrypt's padding, along with any NUL characters
            // that were in the original text.
            return output.Replace("\0", string.Empty);
        }
        catch (Exception Ex)
        {
            Debug.LogError(Ex.Message);
            return string.Empty;
        }
    }


    #region " Private Implementation "
    private void code(uint[] v, uint[] k)
    {
        uint v0 = v[0];
        uint v1 = v[1];
        uint sum = 0x00;
        uint delta = 0x9E3779B9;
        // delta is added to sum once per cycle, so the loop ends when sum reaches delta * 8 with
        // 32-bit wraparound. Because delta is odd, no earlier cycle can match, and the loop runs
        // exactly eight cycles.
        uint n = delta * 8;

        while (sum != n)
        {
            // Each half picks its key word by bits of sum: the low two bits for v0 and bits 11 and
            // 12 for v1; decode uses the same indices in reverse.
            v0 += (((v1 << 4) ^ (v1 >> 5)) + v1) ^ (sum + k[((sum) & 3)]);
            sum += delta;
            v1 += (((v0 << 4) ^ (v0 >> 5)) + v0) ^ (sum + k[((sum >> 11) & 3)]);
        }

        v[0] = v0;
        v[1] = v1;
    }

    private void decode(uint[] v, uint[] k)
    {
        uint v0 = v[0];
        uint v1 = v[1];
        uint delta = 0x9E3779B9;
        uint n = delta * 8;

        // Starts from the sum where code ended and steps it back down, undoing each half-step in
        // reverse order until n reaches zero after eight cycles.
        while (n > 0)
        {
            v1 -= (((v0 << 4) ^ (v0 >> 5)) + v0) ^ (n + k[((n >> 11) & 3)]);
            n -= delta;
            v0 -= (((v1 << 4) ^ (v1 >> 5)) + v1) ^ (n + k[(n & 3)]);
        }
        v[0] = v0;
        v[1] = v1;
    }

    private string ConvertUIntToString(UInt32 Input)
    {
        StringBuilder output = new StringBuilder();

        // Writes the low byte first, the inverse of ConvertBytesToUInt, so 0x64636261 yields
        // "abcd".
        output.Append((char)(Input & 0xFF));
        output.Append((char)((Input >> 8) & 0xFF));
        output.Append((char)((Input >> 16) & 0xFF));
        output.Append((char)((Input >> 24) & 0xFF));

        return output.ToString();
    }

    private string ConvertUIntToHexString(UInt32 Input)
    {
        StringBuilder output = new StringBuilder();

        // Uses the same low-first byte order, so 0x04030201 becomes "01020304".
        output.Append(ConvertByteToHex((Byte)(Input & 0xFF)));
        output.Append(ConvertByteToHex((Byte)((Input >> 8) & 0xFF)));
        output.Append(ConvertByteToHex((Byte)((Input >> 16) & 0xFF)));
        output.Append(ConvertByteToHex((Byte)((Input >> 24) & 0xFF)));

        return output.ToString();
    }

    private string ConvertByteToHex(Byte bByte)
    {
        string returnString = string.Empty;

        int i = bByte;

        // Produces two lowercase hex digits, so 10 becomes "0a".
        returnString += string.Format("{0:x2}", System.Convert.ToUInt32(i.ToString()));

        return returnString;
    }

    private UInt32 ConvertStringToUInt_OLD(string Input)
    {
        UInt32 output = Input[0];

        output += (uint)Input[1] << 8;
        output += (uint)Input[2] << 16;
        output += (uint)Input[3] << 24;

        return output;

    }

    private UInt32 ConvertHexStringToUInt(string Input)
    {
        int discarded = 0;
        Byte[] inputBytes = HexEncoding.GetBytes(Input, out discarded);
        // Takes the first four decoded bytes, lowest first, so "01020304" gives 0x04030201.
        UInt32 output = inputBytes[0];

        output += (uint)inputBytes[1] << 8;
        output += (uint)inputBytes[2] << 16;
        output += (uint)inputBytes[3] << 24;

        return output;
    }

    private UInt32 ConvertBytesToUInt(Byte a, Byte b, Byte c, Byte d)
    {
        UInt32 output;

        // Little-endian: a is the low byte and d the high byte.
        output = a;
        output += (UInt32)b << 8;
        output += (UInt32)c << 16;
        output += (UInt32)d << 24;

        return output;

    }

    private uint[] FormatKey(string Key)
    {
        // An empty key throws here, and the callers' catch turns that into an empty result.
        if (Key.Length == 0) { throw new ArgumentException("Key must be between 1 and 16 characters in length"); }

        //Remove any dashes
        Key = Key.Replace("-", string.Empty);

        //Key can be any length but must be converted to 32 hex characters 
        Key = Key.PadRight(32, ' ').Substring(0, 32);

        // Removing the dashes leaves 32 hex characters from an MD5 string, so padding changes
        // nothing and the loop fills all four words from 8-character chunks.
        uint[] output = new uint[4];
        int x = 0;

        for (int i = 0; i < Key.Length; i += 8)
        {
            output[x++] = this.ConvertHexStringToUInt(Key.Substring(i, 8));
        }

        return output;
    }
	#endregion
}
