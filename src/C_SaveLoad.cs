using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Keeps C_Persist's UserData as XML in the persistent data folder.
/// </summary>
public class C_SaveLoad : MonoBehaviour {

	public static C_SaveLoad m_Instance { get; private set; }

	void Awake () {
		m_Instance = this;
	}

	string FileName()
	{
		return Path.Combine(Application.persistentDataPath, "SaveData.xml");
	}

	public void SaveData()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		using(StreamWriter writer = new StreamWriter(FileName()))
		{
			new XmlSerializer(typeof(UserData)).Serialize(writer, C_Persist.m_Instance.m_SaveData);
		}
	}

	/// <summary>
	/// With no file yet the defaults stay.
	/// </summary>
	public void LoadData()
	{
		if(!File.Exists(FileName()))
			return;
		using(StreamReader reader = new StreamReader(FileName()))
		{
			C_Persist.m_Instance.m_SaveData = (UserData)new XmlSerializer(typeof(UserData)).Deserialize(reader);
		}
	}
}
