/*
 * Stores named values as one-line JSON text files in a SavedData folder under Unity's persistent
 * data path, with optionally compressed contents. The constructor creates the folder so later
 * reads and writes can assume it exists. A value saved with compress must be read back with
 * decompress, because only then is the stored line a JSON byte array.
 */
using System.IO;
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Data
{
public class FileDataBase : IDataBase
{
	public FileDataBase()
	{
		if (!Directory.Exists(PathToSave))
			Directory.CreateDirectory(PathToSave);
	}

	#region IDataBase implementations (DataBase : BlackBox)
	public T GetField<T>(string name, bool decompress = false) {
		try {
			if (File.Exists(GetFilePath(name))) {
				StreamReader r = File.OpenText(GetFilePath(name));
				string itemData = r.ReadLine();
				r.Close();
				// An empty file has no first line, and that case is treated the same as a missing
				// field.
				if (itemData == null) { return default(T); }
				// This reverses the compressed branch of SaveField: the JSON byte array is parsed
				// back to bytes, and those bytes are decompressed into the inner JSON.
				if (decompress) {
					byte[] itemDataBytes;
					itemDataBytes = Utils.DeSerialize<byte[]>(itemData);
					if (itemDataBytes == null) { return default(T); }
					itemData = Helper.DecompressString(itemDataBytes);
				}
				return Utils.DeSerialize<T>(itemData);
			} else {
				return default(T);
			}
		} catch {
			return default(T);
		}
	}

	public bool HaveField(string name) {
		return File.Exists(GetFilePath(name));
	}

	public void RemoveField(string name) {
		File.Delete(GetFilePath(name));
	}

	public T SaveField<T>(string name, T t, bool compress = false) {
		// CreateText replaces any existing file, so each save overwrites the previous value.
		StreamWriter r = File.CreateText(GetFilePath(name));
		string item = string.Empty;
		if (compress) {
			item = Utils.ToJson(Helper.CompressString(Utils.ToJson(t)));
		} else {
			item = Utils.ToJson(t);
		}

		r.WriteLine(item);
		r.Close();
		return t;
	}
	#endregion

	string PathToSave {
		get{ return  UnityEngine.Application.persistentDataPath + "/SavedData/";}
	}

	string GetFilePath(string fileName) {
		// The ".wbbd" extension keeps these files apart from SavedData's ".data" files in the same
		// folder.
		return PathToSave + fileName + ".wbbd";
	}
}
}
