using UnityEngine;
using System.IO;
using System.Xml.Serialization;

namespace Syladex {

	/// <summary>
	/// Texts by alias from Resources/Localization/&lt;system language&gt;.xml, English where the language has no file.
	/// </summary>
	public static class Localization {

		public class Entry {
			[XmlAttribute] public string alias;
			[XmlText] public string text;
		}

		public static string GetString(string alias) {
			TextAsset file = (TextAsset)Resources.Load("Localization/" + Application.systemLanguage);
			if(file == null)
			{
				file = (TextAsset)Resources.Load("Localization/English");
			}
			Entry[] entries = (Entry[])new XmlSerializer(typeof(Entry[]), new XmlRootAttribute("Localization")).Deserialize(new StringReader(file.text));
			return System.Array.Find(entries, e => e.alias == alias)?.text;
		}
	}
}
