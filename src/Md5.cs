/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the digest as lowercase hex. Login uses it to
 * turn passwords into the value it sends and saves.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Md5加密算法类
/// </summary>
public class Md5
{
    /// <summary>
    /// md5加密算法
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string md5(string str, int code)
    {
        string md5Str = string.Empty;
        byte[] buffer = System.Text.Encoding.UTF8.GetBytes(str);
        using MD5 md5 = MD5.Create();
        byte[] hash = md5.ComputeHash(buffer);
        for (int i = 0; i < hash.Length; i++)
        {
            // Each byte becomes two hex digits: 10 gives "a", padded to "0a". The 16 bytes
            // therefore always yield 32 characters.
            md5Str += Convert.ToString(hash[i], 16).PadLeft(2, '0');
        }
        md5Str = md5Str.PadLeft(32, '0');
        return md5Str;
    }
}
