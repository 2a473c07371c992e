/*
 * Static helpers that read locale text from Resources, write and read line-based files in a
 * per-platform folder, and format digit strings. The locale overloads build on each other: the
 * whole text, then one line of it, then that line with its placeholders filled. File writing and
 * reading share pathStreamFile, so a file written by name can be read back by the same name.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class dataUtil : MonoBehaviour
{
	public static string loadLocale(string n, string m)
	{
		// Empty inputs short-circuit before any resource lookup.
		if(n == string.Empty || m == string.Empty)
			return string.Empty;
		TextAsset textAsset = (TextAsset) Resources.Load("Locales/"+n+"_"+m, typeof(TextAsset));
		return textAsset.ToString();
	}
	
	public static string loadLocale(string n, string m, int l)
	{
		// Lines are split on '\n' only; an index past the last line gives an empty string.
		string[] strByLine = loadLocale(n,m).Split("\n"[0]);
        return strByLine.Length > l ? strByLine[l] : string.Empty;
	}
	
	public static string loadLocale(string n, string m, int l, string[] param )
	{
        string strTemp = loadLocale(n, m, l);

        if (strTemp != string.Empty)
        {
            string strReturn = string.Empty;
            // Each "###" is replaced by the next param in order, so "a###b" with {"X"} gives
            // "aXb"; missing params become empty.
            string[] myStrArr = strTemp.Split(new string[] { "###" }, System.StringSplitOptions.None);
            for (int i = 0; i < myStrArr.Length; ++i)
            {
                strReturn = strReturn + myStrArr[i] + (param.Length > i ? param[i] : string.Empty);
            }
            return strReturn;
        }
        return null;
	}
	
	public static void writeStreamFile(string[] str , string filename)
	{
		string path = pathStreamFile(filename);
		// FileMode.Create truncates any existing file.
		FileStream f = new FileStream(path, FileMode.Create , FileAccess.ReadWrite);
		
		StreamWriter output = new StreamWriter(f);
		if(str.Length > 0)
		{
			foreach(string n in str)
			output.WriteLine(n);
		}
		
		output.Close();
		f.Close();
	}
	
	public static string[] readStreamFile(string filename)
	{
		string path = pathStreamFile(filename);
		
		if(File.Exists(path) ) 
		{
			FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read);
			
			StreamReader input = new StreamReader(f);
			
			ArrayList arrLines = new ArrayList(); 
			while (true)
            {
                string line = input.ReadLine();
                if (line == null) break;
                arrLines.Add(line);
                
            }
			 
            string[] oStr = new string[arrLines.Count];
            int i = 0 ;
            foreach (string line in arrLines) 
            { 
              oStr[i ++] = line;  
            }
			input.Close();
			return oStr;
		}
		else
		{
			return new string[] {};
		}
	}
	
	static string pathStreamFile(string filename)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iOS, drops the last five characters of the data path, then its last folder, and
			// uses the Documents folder beside it.
			string str = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			str = str.Substring(0, str.LastIndexOf("/"));
			return Path.Combine(Path.Combine(str, "Documents"), filename);
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			string strAndroid = Application.persistentDataPath;
			// On Android, uses the parent folder of the persistent data path.
			strAndroid = strAndroid.Substring(0, strAndroid.LastIndexOf("/"));
			return Path.Combine(strAndroid, filename);
		}
		string strEdit = Application.dataPath;
		return Path.Combine(strEdit, filename);
	}
	
	public static string number_format(string num)
	{
		string oStr = string.Empty;
		
		for(int i = 1 ; i <= num.Length ; i++)
		{
			// Digits are taken right to left, with a comma after every third unless it is the
			// leftmost: "1234" gives "1,234", "123" stays "123".
			oStr = (i % 3 == 0 ? i < num.Length ? "," : string.Empty : string.Empty) + num[num.Length - i] + oStr;
		}
		
		return oStr;
	}
}
