/*
 * Loads quizzes from a text file, one record per line, and writes them back. Reload parses each
 * line with Quiz.FromString, keeping parsed quizzes in order and the other lines verbatim. Save
 * rewrites the file from both lists. The constructor is private, so sheets come only from Load,
 * which returns null when reading fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace QNA
{
    /// <summary>
    /// ファイルから読み込んだQuizの集合を表すデータ型。
    /// </summary>
    public class FileSheet : IQuizSheet
    {
        public static readonly Encoding Encoding = Encoding.GetEncoding("SJIS");
        string path_;
        List<Quiz> list_;
        List<string> failures_;

        private FileSheet(string path)
        {
            path_ = path;
        }

        public IEnumerator<Quiz> GetEnumerator() { return list_.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list_.GetEnumerator(); }

        public QuizGenre Genre
        {
            // The same no-genre and random-format values are reported whatever the quizzes
            // contain.
            get { return QuizGenre.ノンジャンル; }
        }

        public QuizFormat Format
        {
            get { return QuizFormat.ランダム; }
        }

        public bool Save()
        {
            try
            {
                // Overwrites the file. Unparsed lines are written first and the quizzes after them
                // in their ToString form, so unparsed lines keep their text but move to the top.
                using (StreamWriter sw = new StreamWriter(path_, false, Encoding))
                {
                    foreach (string rec in failures_)
                        sw.WriteLine(rec);
                    foreach (Quiz q in list_)
                        sw.WriteLine(q);
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception yields false instead of propagating.
                return false;
            }
        }

        public int Count
        {
            get { return list_.Count; }
        }

        public Quiz this[int index]
        {
            get { return list_[index]; }
        }

        public bool Reload()
        {
            // Both lists are replaced before opening, so a read that fails part-way leaves the
            // records read so far.
            list_ = new List<Quiz>();
            failures_ = new List<string>();
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(path_, Encoding);
                string record;
                while((record = sr.ReadLine()) != null)
                {
                    Quiz q = Quiz.FromString(record);
                    if (q != null)
                        list_.Add(q);
                    else
                        failures_.Add(record);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // The reader is closed whether reading succeeds or throws.
                if (sr != null)
                    sr.Close();
            }
        }

        public static IQuizSheet Load(string path)
        {
            FileSheet fs = new FileSheet(path);
            if (fs.Reload())
                return fs;
            else
                return null;
        }
    }
}
