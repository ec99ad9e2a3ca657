/*
 * Binds a MapObject to a list button, showing its name and the sprite looked up by that name.
 */
namespace Assets.Admin {
	using Logic.LogicBushido.Map;
	using Scripts;
	using UnityEngine;
	using UnityEngine.UI;

	public class MapObjectEditorButtonHelper : MonoBehaviour {
		public MapObject Data;
		public Text Label;
		public Image Icon;

		internal void Init(MapObject mapObject) {
			Data = mapObject;
			Label.text = mapObject.Name;
			Icon.sprite = BushidoAssetManager.Instance.GetSprite(mapObject.Name);
		}
	}
}
