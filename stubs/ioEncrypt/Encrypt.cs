// Stand-in for the game maker's ioEncrypt library, which can't be had: not its real cipher.
// Encode15 keeps the shape its callers rely on: 15 characters of text, mixed with the key, as 30 hex digits.
using System.Text;

namespace ioEncrypt
{
    public class Encrypt
    {
        public string Encode15(string text, string key)
        {
            var result = new StringBuilder(30);
            for (int i = 0; i < 15; i++)
            {
                int c = i < text.Length ? text[i] : 0;
                int k = key.Length > 0 ? key[i % key.Length] : 0;
                result.Append(((c + k + i) % 256).ToString("X2"));
            }
            return result.ToString();
        }
    }
}
