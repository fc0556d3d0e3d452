using System.Reflection;
using System.Text;

/// <summary>
/// Builds a new string by XOR-ing each character of the text with a key, and answers only callers
/// from its own assembly.
/// </summary>
internal class Module1
{
    public static string SERT(string text, int key)
    {
        // Callers from another assembly get null back.
        if (Assembly.GetExecutingAssembly().FullName != Assembly.GetCallingAssembly().FullName)
        {
            return null;
        }
        StringBuilder result = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            // The XOR is done as int, and the cast keeps only its low 16 bits.
            result.Append((char)(text[i] ^ key));
        }
        return result.ToString();
    }
}
