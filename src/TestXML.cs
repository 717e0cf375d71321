/*
 * Saves and loads the item list as XML in the app's persistent data folder, at a path that Awake
 * sets.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class TestXML : MonoBehaviour 
{
	private XmlSerializer dbSerializer = new XmlSerializer(typeof(List<Item>));
	private List<Item> itemList = new List<Item>();
	private static string _xmlPath;
	public static TestXML Instance;

	private void Awake()
	{
		Instance = this;
		_xmlPath = Application.persistentDataPath + "/Units.xml";
	}

	private void Start()
	{
		
	}

	public void SaveDB(List<Item> itemList)
	{
		// FileMode.Create truncates any existing file, so each save replaces the whole list.
		using (FileStream fs = new FileStream(_xmlPath, FileMode.Create)) 
		{
			using (TextWriter textWriter = new StreamWriter(fs, new UTF8Encoding())) 
			{
				dbSerializer.Serialize(textWriter, itemList);
				textWriter.Close();
			}
		}
	}

	public List<Item> LoadDB()
	{
		if(File.Exists(_xmlPath))
		{
			using(FileStream fs = new FileStream(_xmlPath, FileMode.Open)) 
			{
				try
				{
					itemList = dbSerializer.Deserialize(fs) as List<Item>;
					return itemList;
					
				} 
				catch(System.Exception e) 
				{
					// A failed read is logged and falls through to an empty list.
					Debug.LogError(e.Message);
				}
			}
		}
		else
		{
			Debug.LogWarning("Can't find saved xml!");
			// Writes the current list so that the file exists for the next load.
			SaveDB(itemList);
		}
		
		return new List<Item>();
	}
}
