using System.Collections.Generic;

namespace QNA
{
    /// <summary>
    /// 問題の集合。Genre and Format are ノンジャンル and ランダム unless the sheet is narrowed to one.
    /// </summary>
    public interface IQuizSheet : IEnumerable<Quiz>
    {
        QuizGenre Genre { get; }
        QuizFormat Format { get; }
        int Count { get; }
        Quiz this[int index] { get; }
        bool Save();
    }

    public interface IResettable
    {
        void Reset();
    }

    public delegate void MessageBoxCallback();
}
