// Stand-in for the obfuscator's hidden string tables and its bootstrapper. The real tables are
// not in the sources and are not decoded here: every lookup returns its own key as decimal text
// (17078 -> "17078", TT.s[3] -> "3"), and the bootstrapper does nothing.
namespace HiddenStrings
{
    /// <summary>An index that answers each key with the key's own decimal text.</summary>
    public sealed class KeyTable
    {
        public string this[int key] => key.ToString();
    }
}

namespace ResourceCrypto.StringTable
{
    public static class ResourceDecryptor
    {
        public static string ReadEncryptedString(int key) => key.ToString();
    }
}

namespace Resources2
{
    public static class StringTable
    {
        public static string svqvxhp2kJ(int key) => key.ToString();

        public static string GetString(int key) => key.ToString();
    }
}

namespace EVBEBEX.DBExchange.Repositories
{
    public static class TextTable
    {
        public static readonly HiddenStrings.KeyTable s = new HiddenStrings.KeyTable();
        public static readonly HiddenStrings.KeyTable sx = new HiddenStrings.KeyTable();
    }
}

namespace EVBEBEX.DBExchange
{
    public static class ExText
    {
        public static readonly HiddenStrings.KeyTable s = new HiddenStrings.KeyTable();
    }
}

namespace App.Bootstrap
{
    public static class Bootstrapper
    {
        public static void RunStartup()
        {
        }
    }
}

public static class Language
{
    public static string GetValueName(int key) => key.ToString();
}

public static class Resource
{
    public static string _17078 => "17078";
    public static string _17100 => "17100";
    public static string _17186 => "17186";
    public static string _18274 => "18274";
    public static string _18354 => "18354";
}
