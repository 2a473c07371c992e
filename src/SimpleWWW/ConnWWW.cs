using UnityEngine;
using System.Collections;

namespace SimpleWWW
{
	public class ConnWWW
	{
		// The game server's address; the host points it at the server it runs.
		public static string server = "http://127.0.0.1:8080";

		public static WWW url(string n)
		{
			return new WWW(server + n);
		}

		public static WWW url(string n, Hashtable m)
		{
			WWWForm form = new WWWForm();
			foreach(DictionaryEntry de in m)
				form.AddField(de.Key.ToString(), de.Value != null ? de.Value.ToString() : string.Empty);
			return new WWW(server + n, form);
		}

		public static WaitForSeconds wait(float n)
		{
			return new WaitForSeconds(n);
		}
	}
}
