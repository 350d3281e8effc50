/*
 * Turns romaji text into hiragana or katakana, one romaji chunk at a time. A static constructor
 * fills two lookup tables once, before the class is first used. The tables share the same
 * lowercase romaji keys and differ only in the kana they map to. Convert lowercases its input and
 * can set aside a trailing lone n. It then walks the text taking the longest key of up to five
 * characters at each position, and copies through anything it cannot match. DoConsoleDebug is an
 * interactive loop that feeds each typed line to Convert in both modes.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace QNA
{
	#region IME

	/// <summary>
	/// Holds no state besides the two tables built in the static constructor. After that, Convert
	/// only reads them, so callers need no setup and can mix hiragana and katakana calls freely.
	/// </summary>
	public static class Ime
	{
		/// <summary>
		/// Maps romaji to katakana. Every key is lowercase because Convert lowercases its input and
		/// looks keys up with the dictionary's default case-sensitive string comparison. A key
		/// stored with capitals would never match.
		/// </summary>
		static Dictionary<string, string> dicKata_;
		/// <summary>
		/// Maps romaji to hiragana, with the same key set as dicKata_. Convert uses one of the two
		/// per call, so a key added to only one table would convert in that mode and pass through
		/// as raw letters in the other.
		/// </summary>
		static Dictionary<string, string> dicHira_;

		/// <summary>
		/// Runs once, before the first access to any member of Ime, so both tables are full before
		/// Convert reads them. If InitializeDictionaries throws, for example on a repeated key, the
		/// runtime reports a TypeInitializationException and every later use of the class fails as
		/// well.
		/// </summary>
		static Ime()
		{
			InitializeDictionaries();
		}

		/// <summary>
		/// Returns text with each recognised romaji chunk replaced by kana and anything
		/// unrecognised left in place, so a half-typed syllable stays visible as letters.
		/// toHiragana selects the table. keepLastN keeps a final single n as the letter n instead
		/// of ん, so it can still become part of the next syllable. text must not be null, since
		/// ToLower is called on it. Example: "Kitte" scans as "ki" then "tte", giving きって with
		/// toHiragana true and キッテ with it false.
		/// </summary>
		public static String Convert(string text, Boolean toHiragana, Boolean keepLastN)
		{
			// Only this table choice depends on toHiragana; the scan below is identical for both
			// modes.
			Dictionary<string, string> dic = (toHiragana ? dicHira_ : dicKata_);
			// Set when a trailing n is cut off below, so the final step knows to append it again
			// after the scan.
			bool lastNFlag = false;

			// The output is built left to right, and its length need not match the input. "kya"
			// (three letters) gives two kana, "ka" gives one, and an unmatched letter gives
			// itself.
			System.Text.StringBuilder newText = new System.Text.StringBuilder();
			// Lowering first lets upper- and mixed-case input hit the lowercase keys. It also
			// means any letter that passes through unconverted comes back lowercase.
			text = text.ToLower();

			// A final "nn" is left alone because it already matches the ん key as a pair. A final
			// single n is cut off so the scan cannot turn it into ん: "kan" becomes "ka", converts
			// to か, and the n is appended again to give かn. An input of just "n" becomes empty,
			// the loop does nothing, and the result is "n". With keepLastN false, "kan" gives かん.
			if (keepLastN) {
				if (!text.EndsWith("nn") && text.EndsWith("n")) {
					text = text.Substring(0, text.Length - 1);
					lastNFlag = true;
				}
			}

			// i advances by what each pass consumed, which is always at least one character, so
			// the loop ends after at most text.Length passes. An empty string skips the loop and
			// yields an empty result.
			for (int i = 0; i < text.Length; ) {
				// input holds the last substring tried. After the inner loop it is either the
				// matched key or, when nothing matched, the single character at i. The branches
				// below rely on that.
				string input = null;
				string replace = null;
				// This is a greedy longest match. Lengths 5 down to 1 are tried, clipped to what
				// remains of the text, and the first hit wins. Five equals the length of the
				// longest keys, such as "lltsu"; a longer key would never be tried unless this
				// bound grows. Trying long keys first is what turns "nya" into にゃ. Shortest-first
				// would match the bare "n" and then "ya", giving ん followed by や.
				for (int len = Math.Min(5, text.Length - i); len >= 1; len--) {
					input = text.Substring(i, len);
					if (dic.ContainsKey(input)) {
						replace = dic[input];
						break;
					}
				}

				// No key of any length matched at i, so input is the one character at i, and it is
				// copied through unchanged. "k" stays "k", and "kk" stays "kk" because each k is
				// tried alone and neither has an entry. A hyphen is the only character given
				// special treatment: it becomes the long-vowel mark ー in both modes, since it has
				// no table entry.
				if (replace == null) {
					if (input == "-") {
						newText.Append("ー");
					}
					else {
						newText.Append(input);
					}
				}
				else if (input != "n") {
					newText.Append(replace);
				}
				else {
					// The length check keeps the lookahead inside the string when n is the last
					// character. For "kan" with keepLastN false, n sits at index 2 of a length-3
					// string, so there is no lookahead and ん is appended.
					if (text.Length > i + 1 && text[i + 1] == 'y') {
						newText.Append(input = "ny");
					} else {
						newText.Append(replace);
					}
				}


				// Skips exactly what was consumed: the matched key, the single unmatched
				// character, or both letters of "ny" after input was reassigned above.
				i += input.Length;
			}


			// Puts back the n removed before the scan, as a plain letter after all the converted
			// text.
			if (lastNFlag) {
				newText.Append('n');
			}

			return newText.ToString();
		}

		/* 使い方.
		 * Ime.DoConsoleDebug()
		 */
		public static void DoConsoleDebug()
		{
			System.Console.WriteLine(" --- Qna Ime Debugger ---");
			System.Console.WriteLine();
			System.Console.WriteLine("Input empty line to exit.");
			// The loop ends on end of input, when ReadLine returns null, as well as on an empty
			// line. Piping a file in therefore stops at its last line instead of reading null.
			for (string input; (input = Console.ReadLine()) != null && input != "";) {
				// Both conversions run on the same raw line with keepLastN true, so typing "kan"
				// prints かn and カn, while "kann" prints かん and カン.
				System.Console.WriteLine("Hira: " + Ime.Convert(input, true, true));
				System.Console.WriteLine("Kata: " + Ime.Convert(input, false, true));
			}
		}

		/// <summary>
		/// Fills both tables key by key. Keys are written in capitals and lowered on insert, so
		/// they end up in the same lowercase form Convert searches for. Dictionary.Add throws on a
		/// repeated key, so each romaji spelling may appear only once per table. Most lines come in
		/// pairs: a plain syllable, then a version with its first letter doubled that maps to the
		/// same kana with a small っ or ッ in front.
		/// </summary>
		static void InitializeDictionaries()
		{
			// Both tables are created fresh here. This private method is called only from the
			// static constructor, so it runs once per process.
			dicKata_ = new Dictionary<string, string>();
			dicHira_ = new Dictionary<string, string>();
			// Vowels are the only one-letter keys besides "n". Because Convert tries lengths from
			// five downward, these match alone only when no longer key starting at that letter
			// fits. The "a" in "ka" is never looked up by itself.
			dicKata_.Add("A".ToLower(), "ア"); dicHira_.Add("A".ToLower(), "あ");
			dicKata_.Add("I".ToLower(), "イ"); dicHira_.Add("I".ToLower(), "い");
			dicKata_.Add("U".ToLower(), "ウ"); dicHira_.Add("U".ToLower(), "う");
			dicKata_.Add("E".ToLower(), "エ"); dicHira_.Add("E".ToLower(), "え");
			dicKata_.Add("O".ToLower(), "オ"); dicHira_.Add("O".ToLower(), "お");
			// Each consonant-plus-vowel key is followed by its doubled form. "kka" is its own
			// three-letter key rather than "k" plus "ka", because a lone "k" has no entry and
			// would be copied through as a letter.
			dicKata_.Add("KA".ToLower(), "カ"); dicHira_.Add("KA".ToLower(), "か");
			dicKata_.Add("KKA".ToLower(), "ッカ"); dicHira_.Add("KKA".ToLower(), "っか");
			dicKata_.Add("KI".ToLower(), "キ"); dicHira_.Add("KI".ToLower(), "き");
			dicKata_.Add("KKI".ToLower(), "ッキ"); dicHira_.Add("KKI".ToLower(), "っき");
			dicKata_.Add("KU".ToLower(), "ク"); dicHira_.Add("KU".ToLower(), "く");
			dicKata_.Add("KKU".ToLower(), "ック"); dicHira_.Add("KKU".ToLower(), "っく");
			dicKata_.Add("KE".ToLower(), "ケ"); dicHira_.Add("KE".ToLower(), "け");
			dicKata_.Add("KKE".ToLower(), "ッケ"); dicHira_.Add("KKE".ToLower(), "っけ");
			dicKata_.Add("KO".ToLower(), "コ"); dicHira_.Add("KO".ToLower(), "こ");
			dicKata_.Add("KKO".ToLower(), "ッコ"); dicHira_.Add("KKO".ToLower(), "っこ");
			dicKata_.Add("SA".ToLower(), "サ"); dicHira_.Add("SA".ToLower(), "さ");
			dicKata_.Add("SSA".ToLower(), "ッサ"); dicHira_.Add("SSA".ToLower(), "っさ");
			dicKata_.Add("SI".ToLower(), "シ"); dicHira_.Add("SI".ToLower(), "し");
			dicKata_.Add("SSI".ToLower(), "ッシ"); dicHira_.Add("SSI".ToLower(), "っし");
			dicKata_.Add("SU".ToLower(), "ス"); dicHira_.Add("SU".ToLower(), "す");
			dicKata_.Add("SSU".ToLower(), "ッス"); dicHira_.Add("SSU".ToLower(), "っす");
			dicKata_.Add("SE".ToLower(), "セ"); dicHira_.Add("SE".ToLower(), "せ");
			dicKata_.Add("SSE".ToLower(), "ッセ"); dicHira_.Add("SSE".ToLower(), "っせ");
			dicKata_.Add("SO".ToLower(), "ソ"); dicHira_.Add("SO".ToLower(), "そ");
			dicKata_.Add("SSO".ToLower(), "ッソ"); dicHira_.Add("SSO".ToLower(), "っそ");
			dicKata_.Add("TA".ToLower(), "タ"); dicHira_.Add("TA".ToLower(), "た");
			dicKata_.Add("TTA".ToLower(), "ッタ"); dicHira_.Add("TTA".ToLower(), "った");
			dicKata_.Add("TI".ToLower(), "チ"); dicHira_.Add("TI".ToLower(), "ち");
			dicKata_.Add("TTI".ToLower(), "ッチ"); dicHira_.Add("TTI".ToLower(), "っち");
			dicKata_.Add("TU".ToLower(), "ツ"); dicHira_.Add("TU".ToLower(), "つ");
			dicKata_.Add("TTU".ToLower(), "ッツ"); dicHira_.Add("TTU".ToLower(), "っつ");
			dicKata_.Add("TE".ToLower(), "テ"); dicHira_.Add("TE".ToLower(), "て");
			dicKata_.Add("TTE".ToLower(), "ッテ"); dicHira_.Add("TTE".ToLower(), "って");
			dicKata_.Add("TO".ToLower(), "ト"); dicHira_.Add("TO".ToLower(), "と");
			dicKata_.Add("TTO".ToLower(), "ット"); dicHira_.Add("TTO".ToLower(), "っと");
			// The na row has no doubled form. Under the longest-match scan, input such as "nna"
			// matches the "nn" key to ん and then "a" on its own.
			dicKata_.Add("NA".ToLower(), "ナ"); dicHira_.Add("NA".ToLower(), "な");
			dicKata_.Add("NI".ToLower(), "ニ"); dicHira_.Add("NI".ToLower(), "に");
			dicKata_.Add("NU".ToLower(), "ヌ"); dicHira_.Add("NU".ToLower(), "ぬ");
			dicKata_.Add("NE".ToLower(), "ネ"); dicHira_.Add("NE".ToLower(), "ね");
			dicKata_.Add("NO".ToLower(), "ノ"); dicHira_.Add("NO".ToLower(), "の");
			dicKata_.Add("HA".ToLower(), "ハ"); dicHira_.Add("HA".ToLower(), "は");
			dicKata_.Add("HHA".ToLower(), "ッハ"); dicHira_.Add("HHA".ToLower(), "っは");
			dicKata_.Add("HI".ToLower(), "ヒ"); dicHira_.Add("HI".ToLower(), "ひ");
			dicKata_.Add("HHI".ToLower(), "ッヒ"); dicHira_.Add("HHI".ToLower(), "っひ");
			dicKata_.Add("HU".ToLower(), "フ"); dicHira_.Add("HU".ToLower(), "ふ");
			dicKata_.Add("HHU".ToLower(), "ッフ"); dicHira_.Add("HHU".ToLower(), "っふ");
			dicKata_.Add("HE".ToLower(), "ヘ"); dicHira_.Add("HE".ToLower(), "へ");
			dicKata_.Add("HHE".ToLower(), "ッヘ"); dicHira_.Add("HHE".ToLower(), "っへ");
			dicKata_.Add("HO".ToLower(), "ホ"); dicHira_.Add("HO".ToLower(), "ほ");
			dicKata_.Add("HHO".ToLower(), "ッホ"); dicHira_.Add("HHO".ToLower(), "っほ");
			dicKata_.Add("MA".ToLower(), "マ"); dicHira_.Add("MA".ToLower(), "ま");
			dicKata_.Add("MMA".ToLower(), "ッマ"); dicHira_.Add("MMA".ToLower(), "っま");
			dicKata_.Add("MI".ToLower(), "ミ"); dicHira_.Add("MI".ToLower(), "み");
			dicKata_.Add("MMI".ToLower(), "ッミ"); dicHira_.Add("MMI".ToLower(), "っみ");
			dicKata_.Add("MU".ToLower(), "ム"); dicHira_.Add("MU".ToLower(), "む");
			dicKata_.Add("MMU".ToLower(), "ッム"); dicHira_.Add("MMU".ToLower(), "っむ");
			dicKata_.Add("ME".ToLower(), "メ"); dicHira_.Add("ME".ToLower(), "め");
			dicKata_.Add("MME".ToLower(), "ッメ"); dicHira_.Add("MME".ToLower(), "っめ");
			dicKata_.Add("MO".ToLower(), "モ"); dicHira_.Add("MO".ToLower(), "も");
			dicKata_.Add("MMO".ToLower(), "ッモ"); dicHira_.Add("MMO".ToLower(), "っも");
			// "yi" maps to the plain i kana and "ye" to a two-character kana pair. Like every
			// other key, their doubled forms only add the small tsu in front.
			dicKata_.Add("YA".ToLower(), "ヤ"); dicHira_.Add("YA".ToLower(), "や");
			dicKata_.Add("YYA".ToLower(), "ッヤ"); dicHira_.Add("YYA".ToLower(), "っや");
			dicKata_.Add("YI".ToLower(), "イ"); dicHira_.Add("YI".ToLower(), "い");
			dicKata_.Add("YYI".ToLower(), "ッイ"); dicHira_.Add("YYI".ToLower(), "っい");
			dicKata_.Add("YU".ToLower(), "ユ"); dicHira_.Add("YU".ToLower(), "ゆ");
			dicKata_.Add("YYU".ToLower(), "ッユ"); dicHira_.Add("YYU".ToLower(), "っゆ");
			dicKata_.Add("YE".ToLower(), "イェ"); dicHira_.Add("YE".ToLower(), "いぇ");
			dicKata_.Add("YYE".ToLower(), "ッイェ"); dicHira_.Add("YYE".ToLower(), "っいぇ");
			dicKata_.Add("YO".ToLower(), "ヨ"); dicHira_.Add("YO".ToLower(), "よ");
			dicKata_.Add("YYO".ToLower(), "ッヨ"); dicHira_.Add("YYO".ToLower(), "っよ");
			dicKata_.Add("RA".ToLower(), "ラ"); dicHira_.Add("RA".ToLower(), "ら");
			dicKata_.Add("RRA".ToLower(), "ッラ"); dicHira_.Add("RRA".ToLower(), "っら");
			dicKata_.Add("RI".ToLower(), "リ"); dicHira_.Add("RI".ToLower(), "り");
			dicKata_.Add("RRI".ToLower(), "ッリ"); dicHira_.Add("RRI".ToLower(), "っり");
			dicKata_.Add("RU".ToLower(), "ル"); dicHira_.Add("RU".ToLower(), "る");
			dicKata_.Add("RRU".ToLower(), "ッル"); dicHira_.Add("RRU".ToLower(), "っる");
			dicKata_.Add("RE".ToLower(), "レ"); dicHira_.Add("RE".ToLower(), "れ");
			dicKata_.Add("RRE".ToLower(), "ッレ"); dicHira_.Add("RRE".ToLower(), "っれ");
			dicKata_.Add("RO".ToLower(), "ロ"); dicHira_.Add("RO".ToLower(), "ろ");
			dicKata_.Add("RRO".ToLower(), "ッロ"); dicHira_.Add("RRO".ToLower(), "っろ");
			dicKata_.Add("WA".ToLower(), "ワ"); dicHira_.Add("WA".ToLower(), "わ");
			dicKata_.Add("WWA".ToLower(), "ッワ"); dicHira_.Add("WWA".ToLower(), "っわ");
			// Some values are two characters long, such as those for "wi" and "we". Convert
			// appends a value whole, so one key can produce more than one output character.
			dicKata_.Add("WI".ToLower(), "ウィ"); dicHira_.Add("WI".ToLower(), "うぃ");
			dicKata_.Add("WWI".ToLower(), "ッウィ"); dicHira_.Add("WWI".ToLower(), "っうぃ");
			dicKata_.Add("WU".ToLower(), "ウ"); dicHira_.Add("WU".ToLower(), "う");
			dicKata_.Add("WWU".ToLower(), "ッウ"); dicHira_.Add("WWU".ToLower(), "っう");
			dicKata_.Add("WE".ToLower(), "ウェ"); dicHira_.Add("WE".ToLower(), "うぇ");
			dicKata_.Add("WWE".ToLower(), "ッウェ"); dicHira_.Add("WWE".ToLower(), "っうぇ");
			dicKata_.Add("WO".ToLower(), "ヲ"); dicHira_.Add("WO".ToLower(), "を");
			dicKata_.Add("WWO".ToLower(), "ッヲ"); dicHira_.Add("WWO".ToLower(), "っを");
			// Both "n" and "nn" give ん. The one-letter key is special-cased in Convert: before a y
			// it is kept as letters, and keepLastN can hold it off the end of the text. "nn"
			// matches as a pair, which is why keepLastN leaves a final "nn" to convert.
			dicKata_.Add("N".ToLower(), "ン"); dicHira_.Add("N".ToLower(), "ん");
			dicKata_.Add("NN".ToLower(), "ン"); dicHira_.Add("NN".ToLower(), "ん");
			dicKata_.Add("GA".ToLower(), "ガ"); dicHira_.Add("GA".ToLower(), "が");
			dicKata_.Add("GGA".ToLower(), "ッガ"); dicHira_.Add("GGA".ToLower(), "っが");
			dicKata_.Add("GI".ToLower(), "ギ"); dicHira_.Add("GI".ToLower(), "ぎ");
			dicKata_.Add("GGI".ToLower(), "ッギ"); dicHira_.Add("GGI".ToLower(), "っぎ");
			dicKata_.Add("GU".ToLower(), "グ"); dicHira_.Add("GU".ToLower(), "ぐ");
			dicKata_.Add("GGU".ToLower(), "ッグ"); dicHira_.Add("GGU".ToLower(), "っぐ");
			dicKata_.Add("GE".ToLower(), "ゲ"); dicHira_.Add("GE".ToLower(), "げ");
			dicKata_.Add("GGE".ToLower(), "ッゲ"); dicHira_.Add("GGE".ToLower(), "っげ");
			dicKata_.Add("GO".ToLower(), "ゴ"); dicHira_.Add("GO".ToLower(), "ご");
			dicKata_.Add("GGO".ToLower(), "ッゴ"); dicHira_.Add("GGO".ToLower(), "っご");
			dicKata_.Add("ZA".ToLower(), "ザ"); dicHira_.Add("ZA".ToLower(), "ざ");
			dicKata_.Add("ZZA".ToLower(), "ッザ"); dicHira_.Add("ZZA".ToLower(), "っざ");
			dicKata_.Add("ZI".ToLower(), "ジ"); dicHira_.Add("ZI".ToLower(), "じ");
			dicKata_.Add("ZZI".ToLower(), "ッジ"); dicHira_.Add("ZZI".ToLower(), "っじ");
			dicKata_.Add("ZU".ToLower(), "ズ"); dicHira_.Add("ZU".ToLower(), "ず");
			dicKata_.Add("ZZU".ToLower(), "ッズ"); dicHira_.Add("ZZU".ToLower(), "っず");
			dicKata_.Add("ZE".ToLower(), "ゼ"); dicHira_.Add("ZE".ToLower(), "ぜ");
			dicKata_.Add("ZZE".ToLower(), "ッゼ"); dicHira_.Add("ZZE".ToLower(), "っぜ");
			dicKata_.Add("ZO".ToLower(), "ゾ"); dicHira_.Add("ZO".ToLower(), "ぞ");
			dicKata_.Add("ZZO".ToLower(), "ッゾ"); dicHira_.Add("ZZO".ToLower(), "っぞ");
			dicKata_.Add("DA".ToLower(), "ダ"); dicHira_.Add("DA".ToLower(), "だ");
			dicKata_.Add("DDA".ToLower(), "ッダ"); dicHira_.Add("DDA".ToLower(), "っだ");
			dicKata_.Add("DI".ToLower(), "ヂ"); dicHira_.Add("DI".ToLower(), "ぢ");
			dicKata_.Add("DDI".ToLower(), "ッヂ"); dicHira_.Add("DDI".ToLower(), "っぢ");
			dicKata_.Add("DU".ToLower(), "ヅ"); dicHira_.Add("DU".ToLower(), "づ");
			dicKata_.Add("DDU".ToLower(), "ッヅ"); dicHira_.Add("DDU".ToLower(), "っづ");
			dicKata_.Add("DE".ToLower(), "デ"); dicHira_.Add("DE".ToLower(), "で");
			dicKata_.Add("DDE".ToLower(), "ッデ"); dicHira_.Add("DDE".ToLower(), "っで");
			dicKata_.Add("DO".ToLower(), "ド"); dicHira_.Add("DO".ToLower(), "ど");
			dicKata_.Add("DDO".ToLower(), "ッド"); dicHira_.Add("DDO".ToLower(), "っど");
			dicKata_.Add("BA".ToLower(), "バ"); dicHira_.Add("BA".ToLower(), "ば");
			dicKata_.Add("BBA".ToLower(), "ッバ"); dicHira_.Add("BBA".ToLower(), "っば");
			dicKata_.Add("BI".ToLower(), "ビ"); dicHira_.Add("BI".ToLower(), "び");
			dicKata_.Add("BBI".ToLower(), "ッビ"); dicHira_.Add("BBI".ToLower(), "っび");
			dicKata_.Add("BU".ToLower(), "ブ"); dicHira_.Add("BU".ToLower(), "ぶ");
			dicKata_.Add("BBU".ToLower(), "ッブ"); dicHira_.Add("BBU".ToLower(), "っぶ");
			dicKata_.Add("BE".ToLower(), "ベ"); dicHira_.Add("BE".ToLower(), "べ");
			dicKata_.Add("BBE".ToLower(), "ッベ"); dicHira_.Add("BBE".ToLower(), "っべ");
			dicKata_.Add("BO".ToLower(), "ボ"); dicHira_.Add("BO".ToLower(), "ぼ");
			dicKata_.Add("BBO".ToLower(), "ッボ"); dicHira_.Add("BBO".ToLower(), "っぼ");
			dicKata_.Add("PA".ToLower(), "パ"); dicHira_.Add("PA".ToLower(), "ぱ");
			dicKata_.Add("PPA".ToLower(), "ッパ"); dicHira_.Add("PPA".ToLower(), "っぱ");
			dicKata_.Add("PI".ToLower(), "ピ"); dicHira_.Add("PI".ToLower(), "ぴ");
			dicKata_.Add("PPI".ToLower(), "ッピ"); dicHira_.Add("PPI".ToLower(), "っぴ");
			dicKata_.Add("PU".ToLower(), "プ"); dicHira_.Add("PU".ToLower(), "ぷ");
			dicKata_.Add("PPU".ToLower(), "ップ"); dicHira_.Add("PPU".ToLower(), "っぷ");
			dicKata_.Add("PE".ToLower(), "ペ"); dicHira_.Add("PE".ToLower(), "ぺ");
			dicKata_.Add("PPE".ToLower(), "ッペ"); dicHira_.Add("PPE".ToLower(), "っぺ");
			dicKata_.Add("PO".ToLower(), "ポ"); dicHira_.Add("PO".ToLower(), "ぽ");
			dicKata_.Add("PPO".ToLower(), "ッポ"); dicHira_.Add("PPO".ToLower(), "っぽ");
			// The l- and x- prefixes give small kana on their own. The two prefixes map to
			// identical characters, so either spelling can be typed, and each also has a doubled
			// form.
			dicKata_.Add("LA".ToLower(), "ァ"); dicHira_.Add("LA".ToLower(), "ぁ");
			dicKata_.Add("LLA".ToLower(), "ッァ"); dicHira_.Add("LLA".ToLower(), "っぁ");
			dicKata_.Add("LI".ToLower(), "ィ"); dicHira_.Add("LI".ToLower(), "ぃ");
			dicKata_.Add("LLI".ToLower(), "ッィ"); dicHira_.Add("LLI".ToLower(), "っぃ");
			dicKata_.Add("LU".ToLower(), "ゥ"); dicHira_.Add("LU".ToLower(), "ぅ");
			dicKata_.Add("LLU".ToLower(), "ッゥ"); dicHira_.Add("LLU".ToLower(), "っぅ");
			dicKata_.Add("LE".ToLower(), "ェ"); dicHira_.Add("LE".ToLower(), "ぇ");
			dicKata_.Add("LLE".ToLower(), "ッェ"); dicHira_.Add("LLE".ToLower(), "っぇ");
			dicKata_.Add("LO".ToLower(), "ォ"); dicHira_.Add("LO".ToLower(), "ぉ");
			dicKata_.Add("LLO".ToLower(), "ッォ"); dicHira_.Add("LLO".ToLower(), "っぉ");
			dicKata_.Add("XA".ToLower(), "ァ"); dicHira_.Add("XA".ToLower(), "ぁ");
			dicKata_.Add("XXA".ToLower(), "ッァ"); dicHira_.Add("XXA".ToLower(), "っぁ");
			dicKata_.Add("XI".ToLower(), "ィ"); dicHira_.Add("XI".ToLower(), "ぃ");
			dicKata_.Add("XXI".ToLower(), "ッィ"); dicHira_.Add("XXI".ToLower(), "っぃ");
			dicKata_.Add("XU".ToLower(), "ゥ"); dicHira_.Add("XU".ToLower(), "ぅ");
			dicKata_.Add("XXU".ToLower(), "ッゥ"); dicHira_.Add("XXU".ToLower(), "っぅ");
			dicKata_.Add("XE".ToLower(), "ェ"); dicHira_.Add("XE".ToLower(), "ぇ");
			dicKata_.Add("XXE".ToLower(), "ッェ"); dicHira_.Add("XXE".ToLower(), "っぇ");
			dicKata_.Add("XO".ToLower(), "ォ"); dicHira_.Add("XO".ToLower(), "ぉ");
			dicKata_.Add("XXO".ToLower(), "ッォ"); dicHira_.Add("XXO".ToLower(), "っぉ");
			// The small ya, yu and yo keys are three letters, and their doubled forms are four,
			// such as "llya". Both lengths are inside the five-character window Convert searches.
			dicKata_.Add("LYA".ToLower(), "ャ"); dicHira_.Add("LYA".ToLower(), "ゃ");
			dicKata_.Add("LLYA".ToLower(), "ッャ"); dicHira_.Add("LLYA".ToLower(), "っゃ");
			dicKata_.Add("LYI".ToLower(), "ィ"); dicHira_.Add("LYI".ToLower(), "ぃ");
			dicKata_.Add("LLYI".ToLower(), "ッィ"); dicHira_.Add("LLYI".ToLower(), "っぃ");
			dicKata_.Add("LYU".ToLower(), "ュ"); dicHira_.Add("LYU".ToLower(), "ゅ");
			dicKata_.Add("LLYU".ToLower(), "ッュ"); dicHira_.Add("LLYU".ToLower(), "っゅ");
			dicKata_.Add("LYE".ToLower(), "ェ"); dicHira_.Add("LYE".ToLower(), "ぇ");
			dicKata_.Add("LLYE".ToLower(), "ッェ"); dicHira_.Add("LLYE".ToLower(), "っぇ");
			dicKata_.Add("LYO".ToLower(), "ョ"); dicHira_.Add("LYO".ToLower(), "ょ");
			dicKata_.Add("LLYO".ToLower(), "ッョ"); dicHira_.Add("LLYO".ToLower(), "っょ");
			dicKata_.Add("XYA".ToLower(), "ャ"); dicHira_.Add("XYA".ToLower(), "ゃ");
			dicKata_.Add("XXYA".ToLower(), "ッャ"); dicHira_.Add("XXYA".ToLower(), "っゃ");
			dicKata_.Add("XYI".ToLower(), "ィ"); dicHira_.Add("XYI".ToLower(), "ぃ");
			dicKata_.Add("XXYI".ToLower(), "ッィ"); dicHira_.Add("XXYI".ToLower(), "っぃ");
			dicKata_.Add("XYU".ToLower(), "ュ"); dicHira_.Add("XYU".ToLower(), "ゅ");
			dicKata_.Add("XXYU".ToLower(), "ッュ"); dicHira_.Add("XXYU".ToLower(), "っゅ");
			dicKata_.Add("XYE".ToLower(), "ェ"); dicHira_.Add("XYE".ToLower(), "ぇ");
			dicKata_.Add("XXYE".ToLower(), "ッェ"); dicHira_.Add("XXYE".ToLower(), "っぇ");
			dicKata_.Add("XYO".ToLower(), "ョ"); dicHira_.Add("XYO".ToLower(), "ょ");
			dicKata_.Add("XXYO".ToLower(), "ッョ"); dicHira_.Add("XXYO".ToLower(), "っょ");
			dicKata_.Add("LWA".ToLower(), "ヮ"); dicHira_.Add("LWA".ToLower(), "ゎ");
			dicKata_.Add("LLWA".ToLower(), "ッヮ"); dicHira_.Add("LLWA".ToLower(), "っゎ");
			dicKata_.Add("XWA".ToLower(), "ヮ"); dicHira_.Add("XWA".ToLower(), "ゎ");
			dicKata_.Add("XXWA".ToLower(), "ッヮ"); dicHira_.Add("XXWA".ToLower(), "っゎ");
			// For the small ka and ke keys, the hiragana table holds the same characters as the
			// katakana table. toHiragana therefore makes no difference for these four spellings or
			// their doubled forms.
			dicKata_.Add("LKA".ToLower(), "ヵ"); dicHira_.Add("LKA".ToLower(), "ヵ");
			dicKata_.Add("LLKA".ToLower(), "ッヵ"); dicHira_.Add("LLKA".ToLower(), "っヵ");
			dicKata_.Add("LKE".ToLower(), "ヶ"); dicHira_.Add("LKE".ToLower(), "ヶ");
			dicKata_.Add("LLKE".ToLower(), "ッヶ"); dicHira_.Add("LLKE".ToLower(), "っヶ");
			dicKata_.Add("XKA".ToLower(), "ヵ"); dicHira_.Add("XKA".ToLower(), "ヵ");
			dicKata_.Add("XXKA".ToLower(), "ッヵ"); dicHira_.Add("XXKA".ToLower(), "っヵ");
			dicKata_.Add("XKE".ToLower(), "ヶ"); dicHira_.Add("XKE".ToLower(), "ヶ");
			dicKata_.Add("XXKE".ToLower(), "ッヶ"); dicHira_.Add("XXKE".ToLower(), "っヶ");
			// These keys give the small tsu on its own. "lltsu" is five letters, the longest key
			// in either table, and matches the five-character limit in Convert exactly; a longer
			// key would need that limit raised.
			dicKata_.Add("LTU".ToLower(), "ッ"); dicHira_.Add("LTU".ToLower(), "っ");
			dicKata_.Add("LLTU".ToLower(), "ッッ"); dicHira_.Add("LLTU".ToLower(), "っっ");
			dicKata_.Add("XTU".ToLower(), "ッ"); dicHira_.Add("XTU".ToLower(), "っ");
			dicKata_.Add("XXTU".ToLower(), "ッッ"); dicHira_.Add("XXTU".ToLower(), "っっ");
			dicKata_.Add("LTSU".ToLower(), "ッ"); dicHira_.Add("LTSU".ToLower(), "っ");
			dicKata_.Add("LLTSU".ToLower(), "ッッ"); dicHira_.Add("LLTSU".ToLower(), "っっ");
			// The wh- spellings are separate keys from the w- ones. Where both exist, as for wi,
			// wu and we, they map to the same kana.
			dicKata_.Add("WHA".ToLower(), "ウァ"); dicHira_.Add("WHA".ToLower(), "うぁ");
			dicKata_.Add("WWHA".ToLower(), "ッウァ"); dicHira_.Add("WWHA".ToLower(), "っうぁ");
			dicKata_.Add("WHI".ToLower(), "ウィ"); dicHira_.Add("WHI".ToLower(), "うぃ");
			dicKata_.Add("WWHI".ToLower(), "ッウィ"); dicHira_.Add("WWHI".ToLower(), "っうぃ");
			dicKata_.Add("WHU".ToLower(), "ウ"); dicHira_.Add("WHU".ToLower(), "う");
			dicKata_.Add("WWHU".ToLower(), "ッウ"); dicHira_.Add("WWHU".ToLower(), "っう");
			dicKata_.Add("WHE".ToLower(), "ウェ"); dicHira_.Add("WHE".ToLower(), "うぇ");
			dicKata_.Add("WWHE".ToLower(), "ッウェ"); dicHira_.Add("WWHE".ToLower(), "っうぇ");
			dicKata_.Add("WHO".ToLower(), "ウォ"); dicHira_.Add("WHO".ToLower(), "うぉ");
			dicKata_.Add("WWHO".ToLower(), "ッウォ"); dicHira_.Add("WWHO".ToLower(), "っうぉ");
			// Palatal keys such as "kya" are three letters mapping to two kana. There is no "ky"
			// entry, so an unfinished "ky" passes through Convert as two plain letters until the
			// vowel arrives.
			dicKata_.Add("KYA".ToLower(), "キャ"); dicHira_.Add("KYA".ToLower(), "きゃ");
			dicKata_.Add("KKYA".ToLower(), "ッキャ"); dicHira_.Add("KKYA".ToLower(), "っきゃ");
			dicKata_.Add("KYI".ToLower(), "キィ"); dicHira_.Add("KYI".ToLower(), "きぃ");
			dicKata_.Add("KKYI".ToLower(), "ッキィ"); dicHira_.Add("KKYI".ToLower(), "っきぃ");
			dicKata_.Add("KYU".ToLower(), "キュ"); dicHira_.Add("KYU".ToLower(), "きゅ");
			dicKata_.Add("KKYU".ToLower(), "ッキュ"); dicHira_.Add("KKYU".ToLower(), "っきゅ");
			dicKata_.Add("KYE".ToLower(), "キェ"); dicHira_.Add("KYE".ToLower(), "きぇ");
			dicKata_.Add("KKYE".ToLower(), "ッキェ"); dicHira_.Add("KKYE".ToLower(), "っきぇ");
			dicKata_.Add("KYO".ToLower(), "キョ"); dicHira_.Add("KYO".ToLower(), "きょ");
			dicKata_.Add("KKYO".ToLower(), "ッキョ"); dicHira_.Add("KKYO".ToLower(), "っきょ");
			dicKata_.Add("QYA".ToLower(), "クャ"); dicHira_.Add("QYA".ToLower(), "くゃ");
			dicKata_.Add("QQYA".ToLower(), "ックャ"); dicHira_.Add("QQYA".ToLower(), "っくゃ");
			dicKata_.Add("QYI".ToLower(), "クィ"); dicHira_.Add("QYI".ToLower(), "くぃ");
			dicKata_.Add("QQYI".ToLower(), "ックィ"); dicHira_.Add("QQYI".ToLower(), "っくぃ");
			dicKata_.Add("QYU".ToLower(), "クュ"); dicHira_.Add("QYU".ToLower(), "くゅ");
			dicKata_.Add("QQYU".ToLower(), "ックュ"); dicHira_.Add("QQYU".ToLower(), "っくゅ");
			dicKata_.Add("QYE".ToLower(), "クェ"); dicHira_.Add("QYE".ToLower(), "くぇ");
			dicKata_.Add("QQYE".ToLower(), "ックェ"); dicHira_.Add("QQYE".ToLower(), "っくぇ");
			dicKata_.Add("QYO".ToLower(), "クョ"); dicHira_.Add("QYO".ToLower(), "くょ");
			dicKata_.Add("QQYO".ToLower(), "ックョ"); dicHira_.Add("QQYO".ToLower(), "っくょ");
			dicKata_.Add("QWA".ToLower(), "クァ"); dicHira_.Add("QWA".ToLower(), "くぁ");
			dicKata_.Add("QQWA".ToLower(), "ックァ"); dicHira_.Add("QQWA".ToLower(), "っくぁ");
			dicKata_.Add("QWI".ToLower(), "クィ"); dicHira_.Add("QWI".ToLower(), "くぃ");
			dicKata_.Add("QQWI".ToLower(), "ックィ"); dicHira_.Add("QQWI".ToLower(), "っくぃ");
			dicKata_.Add("QWU".ToLower(), "クゥ"); dicHira_.Add("QWU".ToLower(), "くぅ");
			dicKata_.Add("QQWU".ToLower(), "ックゥ"); dicHira_.Add("QQWU".ToLower(), "っくぅ");
			dicKata_.Add("QWE".ToLower(), "クェ"); dicHira_.Add("QWE".ToLower(), "くぇ");
			dicKata_.Add("QQWE".ToLower(), "ックェ"); dicHira_.Add("QQWE".ToLower(), "っくぇ");
			dicKata_.Add("QWO".ToLower(), "クォ"); dicHira_.Add("QWO".ToLower(), "くぉ");
			dicKata_.Add("QQWO".ToLower(), "ックォ"); dicHira_.Add("QQWO".ToLower(), "っくぉ");
			dicKata_.Add("QA".ToLower(), "クァ"); dicHira_.Add("QA".ToLower(), "くぁ");
			dicKata_.Add("QQA".ToLower(), "ックァ"); dicHira_.Add("QQA".ToLower(), "っくぁ");
			dicKata_.Add("QI".ToLower(), "クィ"); dicHira_.Add("QI".ToLower(), "くぃ");
			dicKata_.Add("QQI".ToLower(), "ックィ"); dicHira_.Add("QQI".ToLower(), "っくぃ");
			dicKata_.Add("QU".ToLower(), "ク"); dicHira_.Add("QU".ToLower(), "く");
			dicKata_.Add("QQU".ToLower(), "ック"); dicHira_.Add("QQU".ToLower(), "っく");
			dicKata_.Add("QE".ToLower(), "クェ"); dicHira_.Add("QE".ToLower(), "くぇ");
			dicKata_.Add("QQE".ToLower(), "ックェ"); dicHira_.Add("QQE".ToLower(), "っくぇ");
			dicKata_.Add("QO".ToLower(), "クォ"); dicHira_.Add("QO".ToLower(), "くぉ");
			dicKata_.Add("QQO".ToLower(), "ックォ"); dicHira_.Add("QQO".ToLower(), "っくぉ");
			dicKata_.Add("KWA".ToLower(), "クァ"); dicHira_.Add("KWA".ToLower(), "くぁ");
			dicKata_.Add("KKWA".ToLower(), "ックァ"); dicHira_.Add("KKWA".ToLower(), "っくぁ");
			dicKata_.Add("SYA".ToLower(), "シャ"); dicHira_.Add("SYA".ToLower(), "しゃ");
			dicKata_.Add("SSYA".ToLower(), "ッシャ"); dicHira_.Add("SSYA".ToLower(), "っしゃ");
			dicKata_.Add("SYI".ToLower(), "シィ"); dicHira_.Add("SYI".ToLower(), "しぃ");
			dicKata_.Add("SSYI".ToLower(), "ッシィ"); dicHira_.Add("SSYI".ToLower(), "っしぃ");
			dicKata_.Add("SYU".ToLower(), "シュ"); dicHira_.Add("SYU".ToLower(), "しゅ");
			dicKata_.Add("SSYU".ToLower(), "ッシュ"); dicHira_.Add("SSYU".ToLower(), "っしゅ");
			dicKata_.Add("SYE".ToLower(), "シェ"); dicHira_.Add("SYE".ToLower(), "しぇ");
			dicKata_.Add("SSYE".ToLower(), "ッシェ"); dicHira_.Add("SSYE".ToLower(), "っしぇ");
			dicKata_.Add("SYO".ToLower(), "ショ"); dicHira_.Add("SYO".ToLower(), "しょ");
			dicKata_.Add("SSYO".ToLower(), "ッショ"); dicHira_.Add("SSYO".ToLower(), "っしょ");
			// The sh- and sy- rows are parallel keys with the same outputs, except that "shi" maps
			// to し alone while "syi" maps to しぃ.
			dicKata_.Add("SHA".ToLower(), "シャ"); dicHira_.Add("SHA".ToLower(), "しゃ");
			dicKata_.Add("SSHA".ToLower(), "ッシャ"); dicHira_.Add("SSHA".ToLower(), "っしゃ");
			dicKata_.Add("SHI".ToLower(), "シ"); dicHira_.Add("SHI".ToLower(), "し");
			dicKata_.Add("SSHI".ToLower(), "ッシ"); dicHira_.Add("SSHI".ToLower(), "っし");
			dicKata_.Add("SHU".ToLower(), "シュ"); dicHira_.Add("SHU".ToLower(), "しゅ");
			dicKata_.Add("SSHU".ToLower(), "ッシュ"); dicHira_.Add("SSHU".ToLower(), "っしゅ");
			dicKata_.Add("SHE".ToLower(), "シェ"); dicHira_.Add("SHE".ToLower(), "しぇ");
			dicKata_.Add("SSHE".ToLower(), "ッシェ"); dicHira_.Add("SSHE".ToLower(), "っしぇ");
			dicKata_.Add("SHO".ToLower(), "ショ"); dicHira_.Add("SHO".ToLower(), "しょ");
			dicKata_.Add("SSHO".ToLower(), "ッショ"); dicHira_.Add("SSHO".ToLower(), "っしょ");
			dicKata_.Add("SWA".ToLower(), "スァ"); dicHira_.Add("SWA".ToLower(), "すぁ");
			dicKata_.Add("SSWA".ToLower(), "ッスァ"); dicHira_.Add("SSWA".ToLower(), "っすぁ");
			dicKata_.Add("SWI".ToLower(), "スィ"); dicHira_.Add("SWI".ToLower(), "すぃ");
			dicKata_.Add("SSWI".ToLower(), "ッスィ"); dicHira_.Add("SSWI".ToLower(), "っすぃ");
			dicKata_.Add("SWU".ToLower(), "スゥ"); dicHira_.Add("SWU".ToLower(), "すぅ");
			dicKata_.Add("SSWU".ToLower(), "ッスゥ"); dicHira_.Add("SSWU".ToLower(), "っすぅ");
			dicKata_.Add("SWE".ToLower(), "スェ"); dicHira_.Add("SWE".ToLower(), "すぇ");
			dicKata_.Add("SSWE".ToLower(), "ッスェ"); dicHira_.Add("SSWE".ToLower(), "っすぇ");
			dicKata_.Add("SWO".ToLower(), "スォ"); dicHira_.Add("SWO".ToLower(), "すぉ");
			dicKata_.Add("SSWO".ToLower(), "ッスォ"); dicHira_.Add("SSWO".ToLower(), "っすぉ");
			dicKata_.Add("TYA".ToLower(), "チャ"); dicHira_.Add("TYA".ToLower(), "ちゃ");
			dicKata_.Add("TTYA".ToLower(), "ッチャ"); dicHira_.Add("TTYA".ToLower(), "っちゃ");
			dicKata_.Add("TYI".ToLower(), "チィ"); dicHira_.Add("TYI".ToLower(), "ちぃ");
			dicKata_.Add("TTYI".ToLower(), "ッチィ"); dicHira_.Add("TTYI".ToLower(), "っちぃ");
			dicKata_.Add("TYU".ToLower(), "チュ"); dicHira_.Add("TYU".ToLower(), "ちゅ");
			dicKata_.Add("TTYU".ToLower(), "ッチュ"); dicHira_.Add("TTYU".ToLower(), "っちゅ");
			dicKata_.Add("TYE".ToLower(), "チェ"); dicHira_.Add("TYE".ToLower(), "ちぇ");
			dicKata_.Add("TTYE".ToLower(), "ッチェ"); dicHira_.Add("TTYE".ToLower(), "っちぇ");
			dicKata_.Add("TYO".ToLower(), "チョ"); dicHira_.Add("TYO".ToLower(), "ちょ");
			dicKata_.Add("TTYO".ToLower(), "ッチョ"); dicHira_.Add("TTYO".ToLower(), "っちょ");
			dicKata_.Add("CYA".ToLower(), "チャ"); dicHira_.Add("CYA".ToLower(), "ちゃ");
			dicKata_.Add("CCYA".ToLower(), "ッチャ"); dicHira_.Add("CCYA".ToLower(), "っちゃ");
			dicKata_.Add("CYI".ToLower(), "チィ"); dicHira_.Add("CYI".ToLower(), "ちぃ");
			dicKata_.Add("CCYI".ToLower(), "ッチィ"); dicHira_.Add("CCYI".ToLower(), "っちぃ");
			dicKata_.Add("CYU".ToLower(), "チュ"); dicHira_.Add("CYU".ToLower(), "ちゅ");
			dicKata_.Add("CCYU".ToLower(), "ッチュ"); dicHira_.Add("CCYU".ToLower(), "っちゅ");
			dicKata_.Add("CYE".ToLower(), "チェ"); dicHira_.Add("CYE".ToLower(), "ちぇ");
			dicKata_.Add("CCYE".ToLower(), "ッチェ"); dicHira_.Add("CCYE".ToLower(), "っちぇ");
			dicKata_.Add("CYO".ToLower(), "チョ"); dicHira_.Add("CYO".ToLower(), "ちょ");
			dicKata_.Add("CCYO".ToLower(), "ッチョ"); dicHira_.Add("CCYO".ToLower(), "っちょ");
			// The ch-, cy- and ty- rows share outputs, and "chi" gives the same single kana as
			// "ti". Each doubles its first letter for the small tsu form, for example "ccha" and
			// "ttya".
			dicKata_.Add("CHA".ToLower(), "チャ"); dicHira_.Add("CHA".ToLower(), "ちゃ");
			dicKata_.Add("CCHA".ToLower(), "ッチャ"); dicHira_.Add("CCHA".ToLower(), "っちゃ");
			dicKata_.Add("CHI".ToLower(), "チ"); dicHira_.Add("CHI".ToLower(), "ち");
			dicKata_.Add("CCHI".ToLower(), "ッチ"); dicHira_.Add("CCHI".ToLower(), "っち");
			dicKata_.Add("CHU".ToLower(), "チュ"); dicHira_.Add("CHU".ToLower(), "ちゅ");
			dicKata_.Add("CCHU".ToLower(), "ッチュ"); dicHira_.Add("CCHU".ToLower(), "っちゅ");
			dicKata_.Add("CHE".ToLower(), "チェ"); dicHira_.Add("CHE".ToLower(), "ちぇ");
			dicKata_.Add("CCHE".ToLower(), "ッチェ"); dicHira_.Add("CCHE".ToLower(), "っちぇ");
			dicKata_.Add("CHO".ToLower(), "チョ"); dicHira_.Add("CHO".ToLower(), "ちょ");
			dicKata_.Add("CCHO".ToLower(), "ッチョ"); dicHira_.Add("CCHO".ToLower(), "っちょ");
			// "tsu" and "tu" both give つ, and "ttsu" and "ttu" both give っつ. The remaining ts-
			// keys pair つ with a small vowel.
			dicKata_.Add("TSA".ToLower(), "ツァ"); dicHira_.Add("TSA".ToLower(), "つぁ");
			dicKata_.Add("TTSA".ToLower(), "ッツァ"); dicHira_.Add("TTSA".ToLower(), "っつぁ");
			dicKata_.Add("TSI".ToLower(), "ツィ"); dicHira_.Add("TSI".ToLower(), "つぃ");
			dicKata_.Add("TTSI".ToLower(), "ッツィ"); dicHira_.Add("TTSI".ToLower(), "っつぃ");
			dicKata_.Add("TSU".ToLower(), "ツ"); dicHira_.Add("TSU".ToLower(), "つ");
			dicKata_.Add("TTSU".ToLower(), "ッツ"); dicHira_.Add("TTSU".ToLower(), "っつ");
			dicKata_.Add("TSE".ToLower(), "ツェ"); dicHira_.Add("TSE".ToLower(), "つぇ");
			dicKata_.Add("TTSE".ToLower(), "ッツェ"); dicHira_.Add("TTSE".ToLower(), "っつぇ");
			dicKata_.Add("TSO".ToLower(), "ツォ"); dicHira_.Add("TSO".ToLower(), "つぉ");
			dicKata_.Add("TTSO".ToLower(), "ッツォ"); dicHira_.Add("TTSO".ToLower(), "っつぉ");
			dicKata_.Add("THA".ToLower(), "テャ"); dicHira_.Add("THA".ToLower(), "てゃ");
			dicKata_.Add("TTHA".ToLower(), "ッテャ"); dicHira_.Add("TTHA".ToLower(), "ってゃ");
			dicKata_.Add("THI".ToLower(), "ティ"); dicHira_.Add("THI".ToLower(), "てぃ");
			dicKata_.Add("TTHI".ToLower(), "ッティ"); dicHira_.Add("TTHI".ToLower(), "ってぃ");
			dicKata_.Add("THU".ToLower(), "テュ"); dicHira_.Add("THU".ToLower(), "てゅ");
			dicKata_.Add("TTHU".ToLower(), "ッテュ"); dicHira_.Add("TTHU".ToLower(), "ってゅ");
			dicKata_.Add("THE".ToLower(), "テェ"); dicHira_.Add("THE".ToLower(), "てぇ");
			dicKata_.Add("TTHE".ToLower(), "ッテェ"); dicHira_.Add("TTHE".ToLower(), "ってぇ");
			dicKata_.Add("THO".ToLower(), "テョ"); dicHira_.Add("THO".ToLower(), "てょ");
			dicKata_.Add("TTHO".ToLower(), "ッテョ"); dicHira_.Add("TTHO".ToLower(), "ってょ");
			dicKata_.Add("TWA".ToLower(), "トァ"); dicHira_.Add("TWA".ToLower(), "とぁ");
			dicKata_.Add("TTWA".ToLower(), "ットァ"); dicHira_.Add("TTWA".ToLower(), "っとぁ");
			dicKata_.Add("TWI".ToLower(), "トィ"); dicHira_.Add("TWI".ToLower(), "とぃ");
			dicKata_.Add("TTWI".ToLower(), "ットィ"); dicHira_.Add("TTWI".ToLower(), "っとぃ");
			dicKata_.Add("TWU".ToLower(), "トゥ"); dicHira_.Add("TWU".ToLower(), "とぅ");
			dicKata_.Add("TTWU".ToLower(), "ットゥ"); dicHira_.Add("TTWU".ToLower(), "っとぅ");
			dicKata_.Add("TWE".ToLower(), "トェ"); dicHira_.Add("TWE".ToLower(), "とぇ");
			dicKata_.Add("TTWE".ToLower(), "ットェ"); dicHira_.Add("TTWE".ToLower(), "っとぇ");
			dicKata_.Add("TWO".ToLower(), "トォ"); dicHira_.Add("TWO".ToLower(), "とぉ");
			dicKata_.Add("TTWO".ToLower(), "ットォ"); dicHira_.Add("TTWO".ToLower(), "っとぉ");
			// The ny- row is the only palatal row without doubled forms. These keys are what the
			// "n" special case in Convert defers to: "nya" matches here as にゃ, while "ny" followed
			// by anything else reaches the bare "n" key and is kept as letters.
			dicKata_.Add("NYA".ToLower(), "ニャ"); dicHira_.Add("NYA".ToLower(), "にゃ");
			dicKata_.Add("NYI".ToLower(), "ニィ"); dicHira_.Add("NYI".ToLower(), "にぃ");
			dicKata_.Add("NYU".ToLower(), "ニュ"); dicHira_.Add("NYU".ToLower(), "にゅ");
			dicKata_.Add("NYE".ToLower(), "ニェ"); dicHira_.Add("NYE".ToLower(), "にぇ");
			dicKata_.Add("NYO".ToLower(), "ニョ"); dicHira_.Add("NYO".ToLower(), "にょ");
			dicKata_.Add("HYA".ToLower(), "ヒャ"); dicHira_.Add("HYA".ToLower(), "ひゃ");
			dicKata_.Add("HHYA".ToLower(), "ッヒャ"); dicHira_.Add("HHYA".ToLower(), "っひゃ");
			dicKata_.Add("HYI".ToLower(), "ヒィ"); dicHira_.Add("HYI".ToLower(), "ひぃ");
			dicKata_.Add("HHYI".ToLower(), "ッヒィ"); dicHira_.Add("HHYI".ToLower(), "っひぃ");
			dicKata_.Add("HYU".ToLower(), "ヒュ"); dicHira_.Add("HYU".ToLower(), "ひゅ");
			dicKata_.Add("HHYU".ToLower(), "ッヒュ"); dicHira_.Add("HHYU".ToLower(), "っひゅ");
			dicKata_.Add("HYE".ToLower(), "ヒェ"); dicHira_.Add("HYE".ToLower(), "ひぇ");
			dicKata_.Add("HHYE".ToLower(), "ッヒェ"); dicHira_.Add("HHYE".ToLower(), "っひぇ");
			dicKata_.Add("HYO".ToLower(), "ヒョ"); dicHira_.Add("HYO".ToLower(), "ひょ");
			dicKata_.Add("HHYO".ToLower(), "ッヒョ"); dicHira_.Add("HHYO".ToLower(), "っひょ");
			dicKata_.Add("FYA".ToLower(), "フャ"); dicHira_.Add("FYA".ToLower(), "ふゃ");
			dicKata_.Add("FFYA".ToLower(), "ッフャ"); dicHira_.Add("FFYA".ToLower(), "っふゃ");
			dicKata_.Add("FYI".ToLower(), "フィ"); dicHira_.Add("FYI".ToLower(), "ふぃ");
			dicKata_.Add("FFYI".ToLower(), "ッフィ"); dicHira_.Add("FFYI".ToLower(), "っふぃ");
			dicKata_.Add("FYU".ToLower(), "フュ"); dicHira_.Add("FYU".ToLower(), "ふゅ");
			dicKata_.Add("FFYU".ToLower(), "ッフュ"); dicHira_.Add("FFYU".ToLower(), "っふゅ");
			dicKata_.Add("FYE".ToLower(), "フェ"); dicHira_.Add("FYE".ToLower(), "ふぇ");
			dicKata_.Add("FFYE".ToLower(), "ッフェ"); dicHira_.Add("FFYE".ToLower(), "っふぇ");
			dicKata_.Add("FYO".ToLower(), "フョ"); dicHira_.Add("FYO".ToLower(), "ふょ");
			dicKata_.Add("FFYO".ToLower(), "ッフョ"); dicHira_.Add("FFYO".ToLower(), "っふょ");
			dicKata_.Add("FWA".ToLower(), "ファ"); dicHira_.Add("FWA".ToLower(), "ふぁ");
			dicKata_.Add("FFWA".ToLower(), "ッファ"); dicHira_.Add("FFWA".ToLower(), "っふぁ");
			dicKata_.Add("FWI".ToLower(), "フィ"); dicHira_.Add("FWI".ToLower(), "ふぃ");
			dicKata_.Add("FFWI".ToLower(), "ッフィ"); dicHira_.Add("FFWI".ToLower(), "っふぃ");
			dicKata_.Add("FWU".ToLower(), "フゥ"); dicHira_.Add("FWU".ToLower(), "ふぅ");
			dicKata_.Add("FFWU".ToLower(), "ッフゥ"); dicHira_.Add("FFWU".ToLower(), "っふぅ");
			dicKata_.Add("FWE".ToLower(), "フェ"); dicHira_.Add("FWE".ToLower(), "ふぇ");
			dicKata_.Add("FFWE".ToLower(), "ッフェ"); dicHira_.Add("FFWE".ToLower(), "っふぇ");
			dicKata_.Add("FWO".ToLower(), "フォ"); dicHira_.Add("FWO".ToLower(), "ふぉ");
			dicKata_.Add("FFWO".ToLower(), "ッフォ"); dicHira_.Add("FFWO".ToLower(), "っふぉ");
			// The f- keys pair ふ with a small vowel, except "fu", which gives ふ alone, the same as
			// "hu". The fy- and fw- rows above overlap with these for fi and fe.
			dicKata_.Add("FA".ToLower(), "ファ"); dicHira_.Add("FA".ToLower(), "ふぁ");
			dicKata_.Add("FFA".ToLower(), "ッファ"); dicHira_.Add("FFA".ToLower(), "っふぁ");
			dicKata_.Add("FI".ToLower(), "フィ"); dicHira_.Add("FI".ToLower(), "ふぃ");
			dicKata_.Add("FFI".ToLower(), "ッフィ"); dicHira_.Add("FFI".ToLower(), "っふぃ");
			dicKata_.Add("FU".ToLower(), "フ"); dicHira_.Add("FU".ToLower(), "ふ");
			dicKata_.Add("FFU".ToLower(), "ッフ"); dicHira_.Add("FFU".ToLower(), "っふ");
			dicKata_.Add("FE".ToLower(), "フェ"); dicHira_.Add("FE".ToLower(), "ふぇ");
			dicKata_.Add("FFE".ToLower(), "ッフェ"); dicHira_.Add("FFE".ToLower(), "っふぇ");
			dicKata_.Add("FO".ToLower(), "フォ"); dicHira_.Add("FO".ToLower(), "ふぉ");
			dicKata_.Add("FFO".ToLower(), "ッフォ"); dicHira_.Add("FFO".ToLower(), "っふぉ");
			dicKata_.Add("MYA".ToLower(), "ミャ"); dicHira_.Add("MYA".ToLower(), "みゃ");
			dicKata_.Add("MMYA".ToLower(), "ッミャ"); dicHira_.Add("MMYA".ToLower(), "っみゃ");
			dicKata_.Add("MYI".ToLower(), "ミィ"); dicHira_.Add("MYI".ToLower(), "みぃ");
			dicKata_.Add("MMYI".ToLower(), "ッミィ"); dicHira_.Add("MMYI".ToLower(), "っみぃ");
			dicKata_.Add("MYU".ToLower(), "ミュ"); dicHira_.Add("MYU".ToLower(), "みゅ");
			dicKata_.Add("MMYU".ToLower(), "ッミュ"); dicHira_.Add("MMYU".ToLower(), "っみゅ");
			dicKata_.Add("MYE".ToLower(), "ミェ"); dicHira_.Add("MYE".ToLower(), "みぇ");
			dicKata_.Add("MMYE".ToLower(), "ッミェ"); dicHira_.Add("MMYE".ToLower(), "っみぇ");
			dicKata_.Add("MYO".ToLower(), "ミョ"); dicHira_.Add("MYO".ToLower(), "みょ");
			dicKata_.Add("MMYO".ToLower(), "ッミョ"); dicHira_.Add("MMYO".ToLower(), "っみょ");
			dicKata_.Add("RYA".ToLower(), "リャ"); dicHira_.Add("RYA".ToLower(), "りゃ");
			dicKata_.Add("RRYA".ToLower(), "ッリャ"); dicHira_.Add("RRYA".ToLower(), "っりゃ");
			dicKata_.Add("RYI".ToLower(), "リィ"); dicHira_.Add("RYI".ToLower(), "りぃ");
			dicKata_.Add("RRYI".ToLower(), "ッリィ"); dicHira_.Add("RRYI".ToLower(), "っりぃ");
			dicKata_.Add("RYU".ToLower(), "リュ"); dicHira_.Add("RYU".ToLower(), "りゅ");
			dicKata_.Add("RRYU".ToLower(), "ッリュ"); dicHira_.Add("RRYU".ToLower(), "っりゅ");
			dicKata_.Add("RYE".ToLower(), "リェ"); dicHira_.Add("RYE".ToLower(), "りぇ");
			dicKata_.Add("RRYE".ToLower(), "ッリェ"); dicHira_.Add("RRYE".ToLower(), "っりぇ");
			dicKata_.Add("RYO".ToLower(), "リョ"); dicHira_.Add("RYO".ToLower(), "りょ");
			dicKata_.Add("RRYO".ToLower(), "ッリョ"); dicHira_.Add("RRYO".ToLower(), "っりょ");
			dicKata_.Add("GYA".ToLower(), "ギャ"); dicHira_.Add("GYA".ToLower(), "ぎゃ");
			dicKata_.Add("GGYA".ToLower(), "ッギャ"); dicHira_.Add("GGYA".ToLower(), "っぎゃ");
			dicKata_.Add("GYI".ToLower(), "ギィ"); dicHira_.Add("GYI".ToLower(), "ぎぃ");
			dicKata_.Add("GGYI".ToLower(), "ッギィ"); dicHira_.Add("GGYI".ToLower(), "っぎぃ");
			dicKata_.Add("GYU".ToLower(), "ギュ"); dicHira_.Add("GYU".ToLower(), "ぎゅ");
			dicKata_.Add("GGYU".ToLower(), "ッギュ"); dicHira_.Add("GGYU".ToLower(), "っぎゅ");
			dicKata_.Add("GYE".ToLower(), "ギェ"); dicHira_.Add("GYE".ToLower(), "ぎぇ");
			dicKata_.Add("GGYE".ToLower(), "ッギェ"); dicHira_.Add("GGYE".ToLower(), "っぎぇ");
			dicKata_.Add("GYO".ToLower(), "ギョ"); dicHira_.Add("GYO".ToLower(), "ぎょ");
			dicKata_.Add("GGYO".ToLower(), "ッギョ"); dicHira_.Add("GGYO".ToLower(), "っぎょ");
			dicKata_.Add("GWA".ToLower(), "グァ"); dicHira_.Add("GWA".ToLower(), "ぐぁ");
			dicKata_.Add("GGWA".ToLower(), "ッグァ"); dicHira_.Add("GGWA".ToLower(), "っぐぁ");
			dicKata_.Add("GWI".ToLower(), "グィ"); dicHira_.Add("GWI".ToLower(), "ぐぃ");
			dicKata_.Add("GGWI".ToLower(), "ッグィ"); dicHira_.Add("GGWI".ToLower(), "っぐぃ");
			dicKata_.Add("GWU".ToLower(), "グゥ"); dicHira_.Add("GWU".ToLower(), "ぐぅ");
			dicKata_.Add("GGWU".ToLower(), "ッグゥ"); dicHira_.Add("GGWU".ToLower(), "っぐぅ");
			dicKata_.Add("GWE".ToLower(), "グェ"); dicHira_.Add("GWE".ToLower(), "ぐぇ");
			dicKata_.Add("GGWE".ToLower(), "ッグェ"); dicHira_.Add("GGWE".ToLower(), "っぐぇ");
			dicKata_.Add("GWO".ToLower(), "グォ"); dicHira_.Add("GWO".ToLower(), "ぐぉ");
			dicKata_.Add("GGWO".ToLower(), "ッグォ"); dicHira_.Add("GGWO".ToLower(), "っぐぉ");
			dicKata_.Add("ZYA".ToLower(), "ジャ"); dicHira_.Add("ZYA".ToLower(), "じゃ");
			dicKata_.Add("ZZYA".ToLower(), "ッジャ"); dicHira_.Add("ZZYA".ToLower(), "っじゃ");
			dicKata_.Add("ZYI".ToLower(), "ジィ"); dicHira_.Add("ZYI".ToLower(), "じぃ");
			dicKata_.Add("ZZYI".ToLower(), "ッジィ"); dicHira_.Add("ZZYI".ToLower(), "っじぃ");
			dicKata_.Add("ZYU".ToLower(), "ジュ"); dicHira_.Add("ZYU".ToLower(), "じゅ");
			dicKata_.Add("ZZYU".ToLower(), "ッジュ"); dicHira_.Add("ZZYU".ToLower(), "っじゅ");
			dicKata_.Add("ZYE".ToLower(), "ジェ"); dicHira_.Add("ZYE".ToLower(), "じぇ");
			dicKata_.Add("ZZYE".ToLower(), "ッジェ"); dicHira_.Add("ZZYE".ToLower(), "っじぇ");
			dicKata_.Add("ZYO".ToLower(), "ジョ"); dicHira_.Add("ZYO".ToLower(), "じょ");
			dicKata_.Add("ZZYO".ToLower(), "ッジョ"); dicHira_.Add("ZZYO".ToLower(), "っじょ");
			dicKata_.Add("JYA".ToLower(), "ジャ"); dicHira_.Add("JYA".ToLower(), "じゃ");
			dicKata_.Add("JJYA".ToLower(), "ッジャ"); dicHira_.Add("JJYA".ToLower(), "っじゃ");
			dicKata_.Add("JYI".ToLower(), "ジィ"); dicHira_.Add("JYI".ToLower(), "じぃ");
			dicKata_.Add("JJYI".ToLower(), "ッジィ"); dicHira_.Add("JJYI".ToLower(), "っじぃ");
			dicKata_.Add("JYU".ToLower(), "ジュ"); dicHira_.Add("JYU".ToLower(), "じゅ");
			dicKata_.Add("JJYU".ToLower(), "ッジュ"); dicHira_.Add("JJYU".ToLower(), "っじゅ");
			dicKata_.Add("JYE".ToLower(), "ジェ"); dicHira_.Add("JYE".ToLower(), "じぇ");
			dicKata_.Add("JJYE".ToLower(), "ッジェ"); dicHira_.Add("JJYE".ToLower(), "っじぇ");
			dicKata_.Add("JYO".ToLower(), "ジョ"); dicHira_.Add("JYO".ToLower(), "じょ");
			dicKata_.Add("JJYO".ToLower(), "ッジョ"); dicHira_.Add("JJYO".ToLower(), "っじょ");
			// The j- spellings without y give the same kana as the jy- and zy- rows, and "ji"
			// gives じ alone, the same as "zi".
			dicKata_.Add("JA".ToLower(), "ジャ"); dicHira_.Add("JA".ToLower(), "じゃ");
			dicKata_.Add("JJA".ToLower(), "ッジャ"); dicHira_.Add("JJA".ToLower(), "っじゃ");
			dicKata_.Add("JI".ToLower(), "ジ"); dicHira_.Add("JI".ToLower(), "じ");
			dicKata_.Add("JJI".ToLower(), "ッジ"); dicHira_.Add("JJI".ToLower(), "っじ");
			dicKata_.Add("JU".ToLower(), "ジュ"); dicHira_.Add("JU".ToLower(), "じゅ");
			dicKata_.Add("JJU".ToLower(), "ッジュ"); dicHira_.Add("JJU".ToLower(), "っじゅ");
			dicKata_.Add("JE".ToLower(), "ジェ"); dicHira_.Add("JE".ToLower(), "じぇ");
			dicKata_.Add("JJE".ToLower(), "ッジェ"); dicHira_.Add("JJE".ToLower(), "っじぇ");
			dicKata_.Add("JO".ToLower(), "ジョ"); dicHira_.Add("JO".ToLower(), "じょ");
			dicKata_.Add("JJO".ToLower(), "ッジョ"); dicHira_.Add("JJO".ToLower(), "っじょ");
			dicKata_.Add("DYA".ToLower(), "ヂャ"); dicHira_.Add("DYA".ToLower(), "ぢゃ");
			dicKata_.Add("DDYA".ToLower(), "ッヂャ"); dicHira_.Add("DDYA".ToLower(), "っぢゃ");
			dicKata_.Add("DYI".ToLower(), "ヂィ"); dicHira_.Add("DYI".ToLower(), "ぢぃ");
			dicKata_.Add("DDYI".ToLower(), "ッヂィ"); dicHira_.Add("DDYI".ToLower(), "っぢぃ");
			dicKata_.Add("DYU".ToLower(), "ヂュ"); dicHira_.Add("DYU".ToLower(), "ぢゅ");
			dicKata_.Add("DDYU".ToLower(), "ッヂュ"); dicHira_.Add("DDYU".ToLower(), "っぢゅ");
			dicKata_.Add("DYE".ToLower(), "ヂェ"); dicHira_.Add("DYE".ToLower(), "ぢぇ");
			dicKata_.Add("DDYE".ToLower(), "ッヂェ"); dicHira_.Add("DDYE".ToLower(), "っぢぇ");
			dicKata_.Add("DYO".ToLower(), "ヂョ"); dicHira_.Add("DYO".ToLower(), "ぢょ");
			dicKata_.Add("DDYO".ToLower(), "ッヂョ"); dicHira_.Add("DDYO".ToLower(), "っぢょ");
			dicKata_.Add("DHA".ToLower(), "デャ"); dicHira_.Add("DHA".ToLower(), "でゃ");
			dicKata_.Add("DDHA".ToLower(), "ッデャ"); dicHira_.Add("DDHA".ToLower(), "っでゃ");
			dicKata_.Add("DHI".ToLower(), "ディ"); dicHira_.Add("DHI".ToLower(), "でぃ");
			dicKata_.Add("DDHI".ToLower(), "ッディ"); dicHira_.Add("DDHI".ToLower(), "っでぃ");
			dicKata_.Add("DHU".ToLower(), "デュ"); dicHira_.Add("DHU".ToLower(), "でゅ");
			dicKata_.Add("DDHU".ToLower(), "ッデュ"); dicHira_.Add("DDHU".ToLower(), "っでゅ");
			dicKata_.Add("DHE".ToLower(), "デェ"); dicHira_.Add("DHE".ToLower(), "でぇ");
			dicKata_.Add("DDHE".ToLower(), "ッデェ"); dicHira_.Add("DDHE".ToLower(), "っでぇ");
			dicKata_.Add("DHO".ToLower(), "デョ"); dicHira_.Add("DHO".ToLower(), "でょ");
			dicKata_.Add("DDHO".ToLower(), "ッデョ"); dicHira_.Add("DDHO".ToLower(), "っでょ");
			dicKata_.Add("DWA".ToLower(), "ドァ"); dicHira_.Add("DWA".ToLower(), "どぁ");
			dicKata_.Add("DDWA".ToLower(), "ッドァ"); dicHira_.Add("DDWA".ToLower(), "っどぁ");
			dicKata_.Add("DWI".ToLower(), "ドィ"); dicHira_.Add("DWI".ToLower(), "どぃ");
			dicKata_.Add("DDWI".ToLower(), "ッドィ"); dicHira_.Add("DDWI".ToLower(), "っどぃ");
			dicKata_.Add("DWU".ToLower(), "ドゥ"); dicHira_.Add("DWU".ToLower(), "どぅ");
			dicKata_.Add("DDWU".ToLower(), "ッドゥ"); dicHira_.Add("DDWU".ToLower(), "っどぅ");
			dicKata_.Add("DWE".ToLower(), "ドェ"); dicHira_.Add("DWE".ToLower(), "どぇ");
			dicKata_.Add("DDWE".ToLower(), "ッドェ"); dicHira_.Add("DDWE".ToLower(), "っどぇ");
			dicKata_.Add("DWO".ToLower(), "ドォ"); dicHira_.Add("DWO".ToLower(), "どぉ");
			dicKata_.Add("DDWO".ToLower(), "ッドォ"); dicHira_.Add("DDWO".ToLower(), "っどぉ");
			dicKata_.Add("BYA".ToLower(), "ビャ"); dicHira_.Add("BYA".ToLower(), "びゃ");
			dicKata_.Add("BBYA".ToLower(), "ッビャ"); dicHira_.Add("BBYA".ToLower(), "っびゃ");
			dicKata_.Add("BYI".ToLower(), "ビィ"); dicHira_.Add("BYI".ToLower(), "びぃ");
			dicKata_.Add("BBYI".ToLower(), "ッビィ"); dicHira_.Add("BBYI".ToLower(), "っびぃ");
			dicKata_.Add("BYU".ToLower(), "ビュ"); dicHira_.Add("BYU".ToLower(), "びゅ");
			dicKata_.Add("BBYU".ToLower(), "ッビュ"); dicHira_.Add("BBYU".ToLower(), "っびゅ");
			dicKata_.Add("BYE".ToLower(), "ビェ"); dicHira_.Add("BYE".ToLower(), "びぇ");
			dicKata_.Add("BBYE".ToLower(), "ッビェ"); dicHira_.Add("BBYE".ToLower(), "っびぇ");
			dicKata_.Add("BYO".ToLower(), "ビョ"); dicHira_.Add("BYO".ToLower(), "びょ");
			dicKata_.Add("BBYO".ToLower(), "ッビョ"); dicHira_.Add("BBYO".ToLower(), "っびょ");
			dicKata_.Add("PYA".ToLower(), "ピャ"); dicHira_.Add("PYA".ToLower(), "ぴゃ");
			dicKata_.Add("PPYA".ToLower(), "ッピャ"); dicHira_.Add("PPYA".ToLower(), "っぴゃ");
			dicKata_.Add("PYI".ToLower(), "ピィ"); dicHira_.Add("PYI".ToLower(), "ぴぃ");
			dicKata_.Add("PPYI".ToLower(), "ッピィ"); dicHira_.Add("PPYI".ToLower(), "っぴぃ");
			dicKata_.Add("PYU".ToLower(), "ピュ"); dicHira_.Add("PYU".ToLower(), "ぴゅ");
			dicKata_.Add("PPYU".ToLower(), "ッピュ"); dicHira_.Add("PPYU".ToLower(), "っぴゅ");
			dicKata_.Add("PYE".ToLower(), "ピェ"); dicHira_.Add("PYE".ToLower(), "ぴぇ");
			dicKata_.Add("PPYE".ToLower(), "ッピェ"); dicHira_.Add("PPYE".ToLower(), "っぴぇ");
			dicKata_.Add("PYO".ToLower(), "ピョ"); dicHira_.Add("PYO".ToLower(), "ぴょ");
			dicKata_.Add("PPYO".ToLower(), "ッピョ"); dicHira_.Add("PPYO".ToLower(), "っぴょ");
			// In the v- rows, the hiragana table pairs the katakana ヴ with small hiragana vowels,
			// and "vu" maps to ヴ in both tables. These keys therefore yield a katakana character
			// even when toHiragana is true.
			dicKata_.Add("VA".ToLower(), "ヴァ"); dicHira_.Add("VA".ToLower(), "ヴぁ");
			dicKata_.Add("VVA".ToLower(), "ッヴァ"); dicHira_.Add("VVA".ToLower(), "っヴぁ");
			dicKata_.Add("VI".ToLower(), "ヴィ"); dicHira_.Add("VI".ToLower(), "ヴぃ");
			dicKata_.Add("VVI".ToLower(), "ッヴィ"); dicHira_.Add("VVI".ToLower(), "っヴぃ");
			dicKata_.Add("VU".ToLower(), "ヴ"); dicHira_.Add("VU".ToLower(), "ヴ");
			dicKata_.Add("VVU".ToLower(), "ッヴ"); dicHira_.Add("VVU".ToLower(), "っヴ");
			dicKata_.Add("VE".ToLower(), "ヴェ"); dicHira_.Add("VE".ToLower(), "ヴぇ");
			dicKata_.Add("VVE".ToLower(), "ッヴェ"); dicHira_.Add("VVE".ToLower(), "っヴぇ");
			dicKata_.Add("VO".ToLower(), "ヴォ"); dicHira_.Add("VO".ToLower(), "ヴぉ");
			dicKata_.Add("VVO".ToLower(), "ッヴォ"); dicHira_.Add("VVO".ToLower(), "っヴぉ");
			dicKata_.Add("VYA".ToLower(), "ヴャ"); dicHira_.Add("VYA".ToLower(), "ヴゃ");
			dicKata_.Add("VVYA".ToLower(), "ッヴャ"); dicHira_.Add("VVYA".ToLower(), "っヴゃ");
			dicKata_.Add("VYI".ToLower(), "ヴィ"); dicHira_.Add("VYI".ToLower(), "ヴぃ");
			dicKata_.Add("VVYI".ToLower(), "ッヴィ"); dicHira_.Add("VVYI".ToLower(), "っヴぃ");
			dicKata_.Add("VYU".ToLower(), "ヴュ"); dicHira_.Add("VYU".ToLower(), "ヴゅ");
			dicKata_.Add("VVYU".ToLower(), "ッヴュ"); dicHira_.Add("VVYU".ToLower(), "っヴゅ");
			dicKata_.Add("VYE".ToLower(), "ヴェ"); dicHira_.Add("VYE".ToLower(), "ヴぇ");
			dicKata_.Add("VVYE".ToLower(), "ッヴェ"); dicHira_.Add("VVYE".ToLower(), "っヴぇ");
			dicKata_.Add("VYO".ToLower(), "ヴョ"); dicHira_.Add("VYO".ToLower(), "ヴょ");
			// This is the last entry. Both tables now hold the same key set. Any new spelling
			// should be added to both on one line, like the others, so the two modes stay in step
			// and the static constructor does not hit a repeated key.
			dicKata_.Add("VVYO".ToLower(), "ッヴョ"); dicHira_.Add("VVYO".ToLower(), "っヴょ");
		}
	}

	#endregion
}
