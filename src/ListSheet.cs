/*
 * Presents a given list of quizzes as a sheet. Count, indexing and enumeration use the list, while
 * Genre, Format and Save come from the base sheet.
 */
using System.Collections;
using System.Collections.Generic;

namespace QNA
{
    /// <summary>
    /// ListをIQuizSheetに
    /// </summary>
    public class ListSheet : IQuizSheet
    {
        IQuizSheet baseSheet_;
        List<Quiz> list_;

        public ListSheet(IQuizSheet baseSheet, List<Quiz> list)
        {
            baseSheet_ = baseSheet;
            // Keeps the caller's list reference, so later changes to that list show through this
            // sheet.
            list_ = list;
        }

        public bool Save()
        {
            return baseSheet_.Save();
        }

        public QuizGenre Genre
        {
            get { return baseSheet_.Genre; }
        }

        public QuizFormat Format
        {
            get { return baseSheet_.Format; }
        }

        public int Count
        {
            get { return list_.Count; }
        }

        public Quiz this[int index]
        {
            get { return list_[index]; }
        }

        public IEnumerator<Quiz> GetEnumerator() { return list_.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list_.GetEnumerator(); }
    }
}
