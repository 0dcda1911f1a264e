/*
 * Splits text into space-separated tokens: Chinese runs by greedy longest match against the
 * SegmentProcess dictionary, other letter and digit runs whole; all other characters are dropped.
 */
using System;
using System.Collections.Generic;

namespace SearchEngine.Segments
{
    public class Segment
    {
        public string SegmentText(string text)
        {
            // Read once so the words and the maximum length stay a matching pair for this call
            // even if LoadDics replaces Dict.
            Tuple<HashSet<string>, int> o_dict = SegmentProcess.Dict;
            List<string> o_words = new List<string>();
            string s = text ?? "";
            int i = 0;
            while (i < s.Length)
            {
                int j = i;
                // Chinese runs: with {中国人} and maximum 3, "中国人民" yields "中国人" then "民"; Latin runs
                // keep an inner '-' or '.' only before another letter or digit, so "v1.2-b."
                // yields "v1.2-b".
                if (IsChinese(s[i]))
                {
                    while (j < s.Length && j - i < o_dict.Item2 && IsChinese(s[j])) j++;
                    while (j - i > 1 && !o_dict.Item1.Contains(s.Substring(i, j - i))) j--;
                }
                else if (IsLatin(s[i]))
                {
                    while (j < s.Length && (IsLatin(s[j]) || (s[j] == '-' || s[j] == '.') && j + 1 < s.Length && IsLatin(s[j + 1]))) j++;
                }
                else
                {
                    i++;
                    continue;
                }
                o_words.Add(s.Substring(i, j - i));
                i = j;
            }
            return string.Join(" ", o_words);
        }

        public void AddNewDict()
        {
            SegmentProcess.LoadDics();
        }

        static bool IsChinese(char c)
        {
            return c >= '\u3400' && c <= '\u9fff' || c >= '\uf900' && c <= '\ufaff';
        }

        static bool IsLatin(char c)
        {
            return char.IsLetterOrDigit(c) && !IsChinese(c);
        }
    }
}
