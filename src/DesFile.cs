/*
 * Encrypts and decrypts whole files with DES, using one string both as the key and as the IV after
 * turning it into bytes. The ASCII pair works through FileStream and CryptoStream, and its decrypt
 * writes the result out as text, while the Unicode pair reads the whole source into memory and
 * writes raw bytes, which lets source and destination be the same path. The key always comes from
 * the caller; password reads an environment variable on each access and gives null when it is
 * unset, and a null key passed on makes the methods throw ArgumentNullException.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Des加密与解密
/// </summary>
public class DesFile
{
    /// <summary>
    /// 密钥
    /// </summary>
    internal static string password => System.Environment.GetEnvironmentVariable("DRUMLEARN_CHART_KEY");

    /// <summary>
    ///随机生成密钥
    /// </summary>
    private static string GenerateKey()
    {
        DESCryptoServiceProvider desCrypto = (DESCryptoServiceProvider)DESCryptoServiceProvider.Create();
        return ASCIIEncoding.ASCII.GetString(desCrypto.Key);
    }

    /// <summary>
    /// ASCII加密
    /// </summary>
    /// <param name="sInputFilename"></param>
    /// <param name="sOutputFilename"></param>
    /// <param name="sKey"></param>
    public static void EncryptFileByASCII(string sInputFilename, string sOutputFilename, string sKey)
    {
        FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
        FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
        DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        // DES needs exactly 8 key bytes, so sKey must be 8 ASCII characters; any other length
        // makes the Key setter throw CryptographicException.
        DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
        // The IV is taken from the same 8 bytes, so decryption must be given the same sKey for
        // both.
        DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
        ICryptoTransform desencrypt = DES.CreateEncryptor();
        CryptoStream cryptostream = new CryptoStream(fsEncrypted, desencrypt, CryptoStreamMode.Write);
        byte[] bytearrayinput = new byte[fsInput.Length];
        fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
        cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
        // Closing the CryptoStream writes the final padded block and also closes fsEncrypted, so
        // it has to come first; the later fsEncrypted.Close has nothing left to do.
        cryptostream.Close();
        fsInput.Close();
        fsEncrypted.Close();
    }

    /// <summary>
    /// ASCII解密
    /// </summary>
    /// <param name="sInputFilename"></param>
    /// <param name="sOutputFilename"></param>
    /// <param name="sKey"></param>
    public static void DecryptFileByASCII(string sInputFilename, string sOutputFilename, string sKey)
    {
        DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
        //A 64位密钥和初始化向量.
        DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
        DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
        using FileStream fsread = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
        ICryptoTransform desdecrypt = DES.CreateDecryptor();
        // Decrypts as the reader pulls bytes from fsread; a wrong key or damaged input surfaces as
        // a CryptographicException during ReadToEnd.
        CryptoStream cryptostreamDecr = new CryptoStream(fsread, desdecrypt, CryptoStreamMode.Read);
        StreamWriter sw = new StreamWriter(sOutputFilename);
        // The plaintext is decoded to a string and re-encoded by StreamWriter, so it fits text
        // content; the output file is created or overwritten.
        sw.Write((new StreamReader(cryptostreamDecr)).ReadToEnd());
        sw.Flush();
        sw.Close();
    }

    /// <summary>
    /// Unicode加密
    /// </summary>
    /// <param name="sourceFile"></param>
    /// <param name="destFile"></param>
    /// <param name="sKey"></param>
    public static void EncryptFileByUnicode(string sourceFile, string destFile, string sKey)
    {
        if (!File.Exists(sourceFile))
        {
            throw new FileNotFoundException("指定的文件路径不存在！", sourceFile);
        }
        // Encoding.Default decides how sKey becomes bytes, so the result must be 8 bytes under
        // that encoding for CreateEncryptor to accept it.
        byte[] key = Encoding.Default.GetBytes(sKey);
        byte[] iv = Encoding.Default.GetBytes(sKey);
        DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider();
        // Reading the whole source before destFile is opened with FileMode.Create is what allows
        // sourceFile and destFile to be the same path, which the two-argument overload relies on.
        byte[] bytes = File.ReadAllBytes(sourceFile);
        using (FileStream outFileStream = new FileStream(destFile, FileMode.Create, FileAccess.Write))
        {
            try
            {
                using (CryptoStream cryptoStream = new CryptoStream(outFileStream, desCrypto.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(bytes, 0, bytes.Length);
                    cryptoStream.FlushFinalBlock();
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                outFileStream.Close();
            }
        }
    }
    /// <summary>
    /// Unicode方式加密
    /// </summary>
    /// <param name="sourceFile"></param>
    /// <param name="sKey"></param>
    public static void EncryptFileByUnicode(string sourceFile, string sKey)
    {
        // Encrypts in place: the file at sourceFile is overwritten with its ciphertext.
        EncryptFileByUnicode(sourceFile, sourceFile, sKey);
    }

    /// <summary>
    /// Unicode方式解密
    /// </summary>
    /// <param name="sourceFile"></param>
    /// <param name="destFile"></param>
    /// <param name="sKey"></param>
    public static void DecryptFileByUnicode(string sourceFile, string destFile, string sKey)
    {
        if (!File.Exists(sourceFile))
        {
            throw new FileNotFoundException("指定的文件路径不存在！", sourceFile);
        }
        byte[] key = Encoding.Default.GetBytes(sKey);
        byte[] iv = Encoding.Default.GetBytes(sKey);
        DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider();
        byte[] bytes = File.ReadAllBytes(sourceFile);
        using (FileStream outFileStream = new FileStream(destFile, FileMode.Create, FileAccess.Write))
        {
            try
            {
                // Decryption also runs in write mode, ciphertext in and plaintext out; a padding
                // mismatch from a wrong key throws CryptographicException after FileMode.Create
                // has already truncated destFile, so an in-place call loses the source.
                using (CryptoStream cryptoStream = new CryptoStream(outFileStream, desCrypto.CreateDecryptor(key, iv), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(bytes, 0, bytes.Length);
                    cryptoStream.FlushFinalBlock();
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                outFileStream.Close();
            }
        }
    }
    /// <summary>
    /// Unicode方式解密
    /// </summary>
    /// <param name="sourceFile"></param>
    /// <param name="sKey"></param>
    public static void DecryptFileByUnicode(string sourceFile, string sKey)
    {
        // Decrypts in place, replacing the ciphertext at sourceFile with plaintext.
        DecryptFileByUnicode(sourceFile, sourceFile, sKey);
    }

    /// <summary>
    /// 复制文件
    /// </summary>
    /// <param name="filepath1">源文件（复制后删除）</param>
    /// <param name="filepath2">目标文件</param>
    protected static void CopyFile(string filepath1, string filepath2)
    {
        // Moves a file by copy then delete; File.Copy throws if filepath2 already exists, and in
        // that case filepath1 is left in place.
        File.Copy(filepath1, filepath2);
        File.Delete(filepath1);
    }

}
