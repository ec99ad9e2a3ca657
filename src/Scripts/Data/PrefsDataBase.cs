/*
 * Keeps named values as JSON strings in Unity PlayerPrefs, keyed directly by the field name.
 */
using Assets.Logic.LogicBushido.Interfaces;
using Assets.Logic.LogicBushido.Tools;
using UnityEngine;
using Assets.Scripts.Tools;

namespace Assets.Scripts.Data
{
    public class PrefsDataBase : IDataBase
	{
		public PrefsDataBase ()
		{
		}

		#region IDataBase implementation

		/// <summary>
		/// The compress flag is not used here, and GetField does not use decompress, so values are
		/// always plain JSON.
		/// </summary>
		public T SaveField<T> (string name, T t,bool compress = false)
		{
            PlayerPrefs.SetString (name, Utils.ToJson(t));
			return t;
		}

		public T GetField<T> (string name, bool decompress = false)
		{
			// Unlike FileDataBase, this does no existence check and catches no exceptions.
			return Utils.DeSerialize<T>(PlayerPrefs.GetString(name));
		}

		public void RemoveField (string name)
		{
			PlayerPrefs.DeleteKey (name);
		}

		public bool HaveField (string name)
		{
			return PlayerPrefs.HasKey (name);
		}

		#endregion

      
	}
}
