/*
 * Parses CSV text from a TextAsset into a two-dimensional string array of rows by columns, one
 * regex match per field.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;

namespace MyLibrary {
    public class MyCSV : MonoBehaviour {

        public static string[,] CSVLoad(ref TextAsset csvtext) {
			// static関数と言って、クラスをnewしないでも使えるという魔法関数…っぽいです。

            // 分割して、多次元にして、返り値に出してみる
            return SplitCsvGrid(csvtext.text);
        }
        /// <summary> CSVデータを多次元配列で返す ※サイズ調整 </summary>
        public static string[,] SplitCsvGrid(string csvText)
        {
            // LF line ends are made CRLF first, so every line keeps a trailing '\r' after the split
            // on '\n', and the width comes from the first line alone because the loop breaks after
            // one pass. For example, "a,b,c\r\n1,2,3\r\n" (or "a,b,c\n1,2,3\n") gives the lines
            // "a,b,c\r", "1,2,3\r" and "". The first line yields a, b, c and an empty field before
            // '\r', so the grid is 2 rows by 3 columns.
            var lines    = csvText.Replace("\r\n", "\n").Replace("\n", "\r\n").Split("\n"[0]);

			// 多次元配列の幅＊高さを宣言
            // Length-1 は、csvファイル行末の改行を行にカウントさせないため
            int rowCount = 0;//幅
            for(int i = 0; i < lines.Length; i++){
                var cols = SplitCsvLine(lines[i]);
                rowCount = Mathf.Max(rowCount, cols.Length);
                break;
            }
            // 行は素直にlengthをカウント、列は先頭行の数
            var result = new string[lines.Length-1, rowCount-1];
            // 行ループ
            for(int i = 0; i < result.GetLength(0); i++){
                // 行ごとに配列を得る
                var cols = SplitCsvLine(lines[i]);

				// 列ループ	GetLength便利/0は横１は縦
				for(int j = 0; j < result.GetLength(1); j++){
					// Cells beyond a row's field count minus one stay null, and doubled quotes
					// inside a field become single quotes.
					if(j < cols.Length - 1){
						// 列（１引数）に値を格納
						result[i, j] = cols[j];
						result[i, j] = result[i,j].Replace("\"\"", "\"");
					}
				}
            }
            return result;
        }//SplitCsvGrid

        /// <summary> CSV1行分のデータを配列にして返す 
        /// </summary>
        public static string[] SplitCsvLine(string line){
            // Each match yields the named group x: an empty field before a comma or line break, a
            // quoted field without its outer quotes, or an unquoted run up to the next comma or
            // break.
            return (from System.Text.RegularExpressions.Match m 
                    in System.Text.RegularExpressions.Regex.Matches(line, 
                    @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)", 
                    System.Text.RegularExpressions.RegexOptions.ExplicitCapture)
                    select m.Groups[1].Value).ToArray();
        }//SplitCsvLine
    }//class
}//namespace
