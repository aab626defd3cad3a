// Stand-in for Easy Save 2 (ES2): tagged values in one file under Application.persistentDataPath, optionally AES-encrypted with a
// password. The file is a JSON object of tag -> stored value ("p:" plain text or "e:" base64 of salt, IV and cipher text).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    sealed class Id
    {
        public string path, tag = "", password;
        public bool encrypt;

        // "file?tag=T&encrypt=true&password=P"; a relative file lives under persistentDataPath.
        public Id(string identifier)
        {
            var q = identifier.IndexOf('?');
            var file = q < 0 ? identifier : identifier.Substring(0, q);
            path = Path.IsPathRooted(file) ? file : Path.Combine(Application.persistentDataPath, file);
            if (q < 0) return;
            foreach (var pair in identifier.Substring(q + 1).Split('&'))
            {
                var eq = pair.IndexOf('=');
                var key = eq < 0 ? pair : pair.Substring(0, eq);
                var value = eq < 0 ? "" : pair.Substring(eq + 1);
                if (key == "tag") tag = value;
                else if (key == "encrypt") encrypt = value == "true";
                else if (key == "password") password = value;
            }
        }
    }

    // True when the file exists and, if the identifier names a tag, the tag is in it.
    public static bool Exists(string identifier)
    {
        var id = new Id(identifier);
        if (!File.Exists(id.path)) return false;
        return id.tag == "" || Read(id.path).ContainsKey(id.tag);
    }

    // Saving a tag keeps the file's other tags.
    public static void Save<T>(T value, string identifier)
    {
        var id = new Id(identifier);
        var text = ToText(value);
        var tags = File.Exists(id.path) ? Read(id.path) : new Dictionary<string, string>();
        tags[id.tag] = id.encrypt ? "e:" + Encrypt(text, id.password) : "p:" + text;
        var dir = Path.GetDirectoryName(id.path);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllText(id.path, JsonSerializer.Serialize(tags));
    }

    public static T Load<T>(string identifier)
    {
        var id = new Id(identifier);
        if (!File.Exists(id.path)) throw new FileNotFoundException("ES2: no file at " + id.path);
        string stored;
        if (!Read(id.path).TryGetValue(id.tag, out stored)) throw new KeyNotFoundException("ES2: no tag '" + id.tag + "' in " + id.path);
        var text = stored.StartsWith("e:") ? Decrypt(stored.Substring(2), id.password) : stored.Substring(2);
        return FromText<T>(text);
    }

    static Dictionary<string, string> Read(string path)
        => JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();

    // Strings and primitive values only.
    static string ToText<T>(T value)
    {
        if (value is string s) return s;
        if (value is IConvertible c) return c.ToString(CultureInfo.InvariantCulture);
        // Unlike Easy Save 2, which also saves Unity types such as Vector3 as well as arrays and
        // lists, any type that is neither a string nor IConvertible throws NotSupportedException
        // in this stub.
        throw new NotSupportedException("ES2 stand-in saves strings and primitive values only, not " + typeof(T));
    }

    static T FromText<T>(string text)
    {
        var type = typeof(T);
        if (type == typeof(string)) return (T)(object)text;
        if (type.IsEnum) return (T)Enum.Parse(type, text);
        return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    const int SaltSize = 16, Iterations = 10000;

    static byte[] Key(string password, byte[] salt)
        => Rfc2898DeriveBytes.Pbkdf2(password ?? "", salt, Iterations, HashAlgorithmName.SHA256, 32);

    static string Encrypt(string text, string password)
    {
        var salt = RandomNumberGenerator.GetBytes(SaltSize);
        using (var aes = Aes.Create())
        {
            aes.Key = Key(password, salt);
            aes.GenerateIV();
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
            var all = new byte[salt.Length + aes.IV.Length + cipher.Length];
            salt.CopyTo(all, 0);
            aes.IV.CopyTo(all, salt.Length);
            cipher.CopyTo(all, salt.Length + aes.IV.Length);
            return Convert.ToBase64String(all);
        }
    }

    // A wrong password fails with a CryptographicException.
    static string Decrypt(string data, string password)
    {
        var all = Convert.FromBase64String(data);
        using (var aes = Aes.Create())
        {
            var salt = new byte[SaltSize];
            var iv = new byte[aes.BlockSize / 8];
            Array.Copy(all, 0, salt, 0, SaltSize);
            Array.Copy(all, SaltSize, iv, 0, iv.Length);
            aes.Key = Key(password, salt);
            var cipher = new byte[all.Length - SaltSize - iv.Length];
            Array.Copy(all, SaltSize + iv.Length, cipher, 0, cipher.Length);
            return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv));
        }
    }
}
