/*
 * Rebuilds the segmentation dictionary from every non-blank trimmed line of the data/sDict*.inc
 * files under SetPath.Path, recording the longest word length alongside it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SearchEngine.Segments
{
    public class SegmentProcess
    {
        /// <summary>
        /// Starts empty with length 1, so until LoadDics runs each Chinese character becomes its
        /// own token.
        /// </summary>
        internal static Tuple<HashSet<string>, int> Dict = Tuple.Create(new HashSet<string>(), 1);

        public static void LoadDics()
        {
            HashSet<string> o_words = new HashSet<string>();
            int i_max = 1;
            string s_dir = System.IO.Path.Combine(SetPath.Path ?? "", "data");
            if (Directory.Exists(s_dir))
            {
                foreach (string s_file in Directory.GetFiles(s_dir, "sDict*.inc"))
                {
                    foreach (string s_line in File.ReadAllLines(s_file, Encoding.UTF8))
                    {
                        string s_word = s_line.Trim();
                        if (s_word.Length == 0) continue;
                        o_words.Add(s_word);
                        i_max = Math.Max(i_max, s_word.Length);
                    }
                }
            }
            // Swapped in as one new tuple only after every file has been read.
            Dict = Tuple.Create(o_words, i_max);
        }
    }
}
