/*
 * On Awake, gives each child Image a sprite loaded from Resources by the child's name, in a folder
 * chosen by texture size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers.UI
{
	class TextureLoaderByName : MonoBehaviour
	{
		void Awake()
		{
			foreach (Transform letter in transform)
			{
				var image = letter.GetComponent<Image>();
				image.sprite = Resources.Load<Sprite>(string.Format("mainmenu_back{0}/{1}", TextureSizeConfigure.Instance.GetTextureSize(), letter.name));
			}
		}
	}
}
