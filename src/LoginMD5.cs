using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Signs the server requests: the MD5 of the UTF-8 text as lower-case hex.
/// </summary>
public class LoginMD5
{
    public static string Md5Sum(string strToEncrypt)
    {
        byte[] hashBytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt));
        StringBuilder hashString = new StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString.Append(hashBytes[i].ToString("x2"));
        }
        return hashString.ToString();
    }
}
