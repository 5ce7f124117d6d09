/*
 * Builds an uppercase initials string from mixed text. ASCII letters and digits are kept and
 * uppercased, while other ASCII is dropped. Every other character is encoded in GB2312, and its
 * two-byte code is looked up in the starts ranges to give one letter.
 */
using System;
using System.Text;

public class Pinyin
{
    // the first GB2312 code of each initial letter's range (first-level characters, ordered by pinyin)
    private static readonly int[] starts = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
    private const string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

    public static string GetFirst(string chinese)
    {
        Encoding gb2312 = Encoding.GetEncoding("gb2312");
        StringBuilder sb = new StringBuilder();
        foreach (char c in chinese)
        {
            if (c < 128)
            {
                if (char.IsLetterOrDigit(c))
                {
                    sb.Append(char.ToUpper(c));
                }
                continue;
            }
            byte[] b = gb2312.GetBytes(c.ToString());
            // Characters that do not encode to a two-byte GB2312 code are skipped.
            if (b.Length != 2)
            {
                continue;
            }
            int code = b[0] * 256 + b[1];
            // Range i is [starts[i], starts[i+1]); 23 letters against 24 starts means codes below
            // 45217, or from 55290 on, get no letter. E.g. bytes 176 and 161 give 176*256+161 =
            // 45217, so "A".
            for (int i = 0; i < letters.Length; i++)
            {
                if (code >= starts[i] && code < starts[i + 1])
                {
                    sb.Append(letters[i]);
                    break;
                }
            }
        }
        return sb.ToString();
    }
}
