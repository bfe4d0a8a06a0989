// Stand-in for System.Security.Cryptography.PasswordDeriveBytes.CryptDeriveKey, which Mono does not
// support (it throws NotSupportedException). Being in namespace DataVault, MainWindow picks this class
// up in place of the framework's. It derives the key as the Windows CryptoAPI documents CryptDeriveKey
// for a SHA-1 hash: the salt takes no part.
using System;
using System.Security.Cryptography;
using System.Text;

namespace DataVault
{
    public class PasswordDeriveBytes
    {
        string password;

        public PasswordDeriveBytes(string strPassword, byte[] rgbSalt)
        {
            password = strPassword;
        }

        public byte[] CryptDeriveKey(string algname, string alghashname, int keySize, byte[] rgbIV)
        {
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(password));
                byte[] inner = Pad(hash, 0x36);
                byte[] outer = Pad(hash, 0x5C);
                byte[] joined = new byte[40];
                Buffer.BlockCopy(sha.ComputeHash(inner), 0, joined, 0, 20);
                Buffer.BlockCopy(sha.ComputeHash(outer), 0, joined, 20, 20);

                byte[] key = new byte[keySize / 8];
                Buffer.BlockCopy(joined, 0, key, 0, key.Length);
                return key;
            }
        }

        static byte[] Pad(byte[] hash, byte fill)
        {
            byte[] buffer = new byte[64];
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = (byte)(fill ^ (i < hash.Length ? hash[i] : 0));
            return buffer;
        }
    }
}
