// Stand-in for myevan's Korean particle helper (Myevan.Korean.ReplaceJosa): picks the particle form after the preceding syllable.
using System.Text;

namespace Myevan
{
	public static class Korean
	{
		// pattern, form after a final consonant, form after a vowel
		static readonly string[,] josa = {
			{ "(이)가", "이", "가" }, { "(을)를", "을", "를" }, { "(은)는", "은", "는" }, { "(과)와", "과", "와" }, { "(와)과", "과", "와" },
			{ "(아)야", "아", "야" }, { "(이)여", "이여", "여" }, { "(이)라", "이라", "라" }, { "(으)로", "으로", "로" }
		};

		public static string ReplaceJosa(string src)
		{
			if (src == null)
				return null;
			StringBuilder result = new StringBuilder();
			int i = 0;
			while (i < src.Length)
			{
				int k = -1;
				for (int n = 0; n < josa.GetLength(0) && k < 0; n++)
				{
					if (string.CompareOrdinal(src, i, josa[n, 0], 0, josa[n, 0].Length) == 0)
						k = n;
				}
				if (k < 0)
				{
					result.Append(src[i]);
					i++;
					continue;
				}
				char prev = result.Length > 0 ? result[result.Length - 1] : ' ';
				bool hangul = prev >= 0xAC00 && prev <= 0xD7A3;
				int final = hangul ? (prev - 0xAC00) % 28 : 0;
				bool consonant = final != 0 && !(josa[k, 0] == "(으)로" && final == 8);	// 8: final ㄹ takes 로
				result.Append(consonant ? josa[k, 1] : josa[k, 2]);
				i += josa[k, 0].Length;
			}
			return result.ToString();
		}
	}
}
