/*
 * Converts text to uppercase hexadecimal and back, reading fixed two-digit pairs on the way back.
 */
using System.Text;

public static class StringExtensions
{
    public static string ToHex(string input)
    {
        StringBuilder output = new StringBuilder();

        foreach (char c in input)
        {
            // X2 sets only a minimum width: 'A' gives 41, while chars above 0xFF give more digits,
            // so HexToASCII reverses only chars up to 0xFF.
            output.AppendFormat("{0:X2}", (int)c);
        }

        return output.ToString().Trim();

    }

    public static string HexToASCII(this string hexString)
    {
        string ascii = string.Empty;

        for (int i = 0; i < hexString.Length; i += 2)
        {

            string str = string.Empty;

            str = hexString.Substring(i, 2);

            uint num = System.Convert.ToUInt32(str, 16);

            char tmp = System.Convert.ToChar(num);

            ascii += tmp;
        }

        return ascii;
    }

}
