/*
 * Shuffles lists and strings with one shared Random, converts quiz genres and formats between enum
 * values, short labels and display names, and folds full-width ASCII characters to half-width. The
 * typed Shuffle overloads forward to the generic one, and the string version shuffles a copy of
 * the characters.
 */
using System;
using Microsoft.DirectX.Direct3D;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Text;

namespace QNA
{
    //一部の独自ユーティリティ．
    //QuizEditorでも使えるように（理由略）
    //つまりGameに依存しないですべて記述すること
    //DirectXは可
    internal static class QuizUtility
    {
        /// <summary>
        /// Fisher–Yates shuffle in place: each position i swaps with a random position from i to
        /// the end, so every order is equally likely given a uniform generator. For three items, i
        /// = 0 picks from 0–2 and i = 1 picks from 1–2; lists of zero or one item stay as they are.
        /// </summary>
        internal static void Shuffle<T>(IList<T> list)
        {
            // Stopping one short is enough because the last position could only swap with itself.
            for (int i = 0; i < list.Count-1; i++)
            {
                int n = rng_.Next(i, list.Count);
                T tmp = list[n];
                list[n] = list[i];
                list[i] = tmp;
            }
        }
        internal static void Shuffle(IList<int> list)
        {
            Shuffle<int>(list);
        }
        internal static void Shuffle(IList<Quiz> list)
        {
            Shuffle<Quiz>(list);
        }
        internal static void Shuffle(IList<string> list)
        {
            Shuffle<string>(list);
        }
        /// <summary>
        /// Strings are immutable, so the characters are shuffled in an array and a new string is
        /// returned.
        /// </summary>
        internal static string Shuffle(string text)
        {
            char[] chars = text.ToCharArray();
            Shuffle<char>(chars);
            return new string(chars);
        }

        /// <summary>
        /// Short labels join a genre part and a format part; for example, 芸能 and 連想 give 芸連.
        /// </summary>
        public static string GetShortName(QuizGenre g, QuizFormat f)
        {
            return GetShortName(g) + GetShortName(f);
        }
        /// <summary>
        /// Some genres keep only their first character, ノンジャンル becomes ノン, and the rest use their
        /// whole enum name.
        /// </summary>
        static string GetShortName(QuizGenre g)
        {
            switch (g)
            {
                case QuizGenre.芸能:
                case QuizGenre.学問:
                case QuizGenre.雑学:
                    return g.ToString()[0].ToString();
                case QuizGenre.ノンジャンル:
                    return "ノン";
                default:
                    return g.ToString();
            }
        }
        /// <summary>
        /// エフ and ランダム get fixed labels, three formats keep their first character, and the rest use
        /// their enum name.
        /// </summary>
        static string GetShortName(QuizFormat f)
        {
            switch (f)
            {
                case QuizFormat.エフ:
                    return "エフェ";
                case QuizFormat.ランダム:
                    return "ラン";
                case QuizFormat.順番:
                case QuizFormat.線結:
                case QuizFormat.連想:
                    return f.ToString()[0].ToString();
                default:
                    return f.ToString();
            }
        }

        /// <summary>
        /// Full-width characters from ！ to ～ are shifted down by their distance from ！ onto ! to ~.
        /// For example, Ａ, which is 32 past ！, becomes A. Everything else, including the full-width
        /// space, passes through unchanged.
        /// </summary>
        public static string FullAlnumToHalf(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char ch in s)
            {
                if ('！' <= ch && ch <= '～')
                {
                    int fa = '!' + (ch - '！');
                    sb.Append((char)fa);
                }
                else
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Unknown strings fall back to ノンジャンル rather than throwing, unlike FullNameToGenre.
        /// </summary>
        internal static QuizGenre StringToGenre(string s)
        {
            switch (s)
            {
                case "アニ": return QuizGenre.アニ;
                case "スポ": return QuizGenre.スポ;
                case "芸能": return QuizGenre.芸能;
                case "雑学": return QuizGenre.雑学;
                case "学問": return QuizGenre.学問;
                default: return QuizGenre.ノンジャンル;
            }
        }
        /// <summary>
        /// Inverse of FullNameToGenre; enum values outside the switch throw.
        /// </summary>
        internal static string ToFullName(this QuizGenre g)
        {
            switch (g)
            {
                case QuizGenre.アニ:
                    return "アニゲ";
                case QuizGenre.スポ:
                    return "スポーツ";
                case QuizGenre.芸能:
                case QuizGenre.雑学:
                case QuizGenre.学問:
                    return g.ToString();
                case QuizGenre.ノンジャンル:
                    return "ノンジャンル";
                default: throw new Exception();
            }
        }
        /// <summary>
        /// Accepts only the exact names ToFullName produces and throws on anything else, including
        /// null.
        /// </summary>
        internal static QuizGenre FullNameToGenre(string s)
        {
            switch (s)
            {
                case "アニゲ":
                    return QuizGenre.アニ;
                case "スポーツ":
                    return QuizGenre.スポ;
                case "芸能":
                    return QuizGenre.芸能;
                case "雑学":
                    return QuizGenre.雑学;
                case "学問":
                    return QuizGenre.学問;
                case "ノンジャンル":
                    return QuizGenre.ノンジャンル;
                default: throw new Exception();
            }
        }

        /// <summary>
        /// Unknown codes fall back to ランダム.
        /// </summary>
        internal static QuizFormat StringToFormat(string s)
        {
            switch (s)
            {
                case "二択": return QuizFormat.二択;
                case "四択": return QuizFormat.四択;
                case "連想": return QuizFormat.連想;
                case "並替": return QuizFormat.並替;
                case "四字": return QuizFormat.四字;
                case "タイ": return QuizFormat.タイ;
                case "キュ": return QuizFormat.キュ;
                case "エフ": return QuizFormat.エフ;
                case "線結": return QuizFormat.線結;
                case "多答": return QuizFormat.多答;
                case "順番": return QuizFormat.順番;
                default: return QuizFormat.ランダム;
            }
        }
        /// <summary>
        /// Each name here round-trips through FullNameToFormat.
        /// </summary>
        internal static string ToFullName(this QuizFormat f)
        {
            switch(f){
                case QuizFormat.二択:
                case QuizFormat.四択:
                case QuizFormat.連想:
                    return f.ToString();
                case QuizFormat.並替:
                    return "並び替え";
                case QuizFormat.四字:
                    return "四文字";
                case QuizFormat.タイ:
                    return "タイピング";
                case QuizFormat.キュ:
                    return "キューブ";
                case QuizFormat.エフ:
                    return "エフェクト";
                case QuizFormat.線結:
                    return "線結び";
                case QuizFormat.多答:
                    return "一問多答";
                case QuizFormat.順番:
                    return "順番当て";
                case QuizFormat.ランダム:
                    return "ランダム";
                default: throw new Exception();
            }
        }
        internal static QuizFormat FullNameToFormat(string s)
        {
            switch(s){
                case "二択":
                    return QuizFormat.二択;
                case "四択":
                    return QuizFormat.四択;
                case "連想":
                    return QuizFormat.連想;
                case "並び替え":
                    return QuizFormat.並替;
                case "四文字":
                    return QuizFormat.四字;
                case "タイピング":
                    return QuizFormat.タイ;
                case "キューブ":
                    return QuizFormat.キュ;
                case "エフェクト":
                    return QuizFormat.エフ;
                case "線結び":
                    return QuizFormat.線結;
                case "一問多答":
                    return QuizFormat.多答;
                case "順番当て":
                    return QuizFormat.順番;
                case "ランダム":
                    return QuizFormat.ランダム;
                default: throw new Exception();
            }
        }

        /// <summary>
        /// Shared by every Shuffle call.
        /// </summary>
        static Random rng_ = new Random();
    }
}
