// Stand-in for the outside PasswordHashEncrypt library (not served here): a salted SHA-512 check.
// A stored hash is "base64(salt):base64(SHA-512(salt + UTF-8 password))".
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PasswordHashEncrypt
{
    public interface IHashPassword
    {
        bool Validate(string password, string storedHash);
    }

    public class SHA512HashPassword : IHashPassword
    {
        public bool Validate(string password, string storedHash)
        {
            if (password == null || storedHash == null) return false;
            string[] parts = storedHash.Split(':');
            if (parts.Length != 2) return false;
            try
            {
                byte[] salt = Convert.FromBase64String(parts[0]);
                using (SHA512 sha = SHA512.Create())
                {
                    byte[] hash = sha.ComputeHash(salt.Concat(Encoding.UTF8.GetBytes(password)).ToArray());
                    return Convert.ToBase64String(hash) == parts[1];
                }
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
