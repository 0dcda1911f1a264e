/*
 * Adds content rows not yet indexed to the Lucene index at SearchManager.GetPath("index"), then
 * flags them as indexed. Text is pre-split by SearchManager.Words and joined with spaces, so a
 * WhitespaceAnalyzer suffices; some columns are also stored for display or added as exact-match
 * fields.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using Lucene.Net.Analysis.Core;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Util;

namespace WebCode
{
    public class Index
    {
        private static Index instance = new Index();

        public static Index GetInstance()
        {
            return instance;
        }

        public void RunIndex()
        {
            // Locking the shared instance keeps two runs in this process from writing the index at
            // once.
            lock (this)
            {
                DataSet ds = DataSet.GetInstance();
                List<string> o_ids = new List<string>();
                IndexWriterConfig o_config = new IndexWriterConfig(LuceneVersion.LUCENE_48, new WhitespaceAnalyzer(LuceneVersion.LUCENE_48));
                using (IndexWriter o_writer = new IndexWriter(Lucene.Net.Store.FSDirectory.Open(new DirectoryInfo(SearchManager.GetPath("index"))), o_config))
                {
                    // Rows with C_Status 1 or 2 and C_Index still 0, with their class name.
                    OleDbDataReader dr = ds.GetDataReader("select c.C_ID,c.C_Title,c.C_Content,c.C_Summary,c.C_Url,c.C_Update,u.C_Name,c.C_Type,c.C_Commend,c.C_Click,c.C_Price,c.C_Tags from User_Content c left join User_Class u on c.C_CID=u.C_ID where c.C_Status in (1,2) and c.C_Index=0");
                    while (dr.Read())
                    {
                        string s_id = dr.GetString(0), s_content = function.NoHTML(dr.GetString(2));
                        Document o_doc = new Document();
                        o_doc.Add(new StringField("id", "2_" + s_id, Field.Store.YES));
                        o_doc.Add(new StringField("c_type", dr.GetString(7), Field.Store.NO));
                        o_doc.Add(new StoredField("title", dr.GetString(1)));
                        // The title is stored raw for display but indexed segmented under the same
                        // field name.
                        o_doc.Add(new TextField("title", string.Join(" ", SearchManager.Words(dr.GetString(1))), Field.Store.NO));
                        // Displayed content is the HTML-free body, or the summary when that is
                        // empty; the searchable field joins body, summary and tags.
                        o_doc.Add(new StoredField("content", s_content == "" ? dr.GetString(3) : s_content));
                        o_doc.Add(new TextField("content", string.Join(" ", SearchManager.Words(s_content + " " + dr.GetString(3) + " " + dr.GetString(11))), Field.Store.NO));
                        o_doc.Add(new StoredField("href", dr.GetString(4)));
                        o_doc.Add(new StoredField("date", dr.GetString(5)));
                        o_doc.Add(new StoredField("class", dr.GetString(6)));
                        foreach (int i in new[] { 0, 1, 5, 8, 9, 10 })
                        {
                            decimal d_value;
                            string s_value = dr.GetString(i);
                            // Numbers are zero-padded to ten integer digits so text order follows
                            // numeric order, such as "1,234" to "0000001234" and "3.5" to
                            // "0000000003.5"; other values stay as read.
                            if (decimal.TryParse(s_value, NumberStyles.Number, CultureInfo.InvariantCulture, out d_value)) s_value = d_value.ToString("0000000000.##########", CultureInfo.InvariantCulture);
                            o_doc.Add(new StringField(dr.GetName(i).ToLower(), s_value, Field.Store.NO));
                        }
                        // Replaces any document with the same id, so a row indexed again is not
                        // duplicated.
                        o_writer.UpdateDocument(new Term("id", "2_" + s_id), o_doc);
                        o_ids.Add(s_id);
                    }
                    dr.Close();
                    o_writer.Commit();
                }
                // Rows are flagged only after the writer is done, so rows from a run that fails
                // earlier are picked up again next time.
                foreach (string s_id in o_ids) ds.ExecuteSQL("update User_Content set C_Index=1 where C_ID=?", s_id);
                SearchManager.Reset();
            }
        }
    }
}
