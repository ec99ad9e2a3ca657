/*
 * Loads the sprite at the Resources Path each time the object is enabled and shows it on this
 * GameObject's Image. On disable it clears the Image and asks ResourcesManager, if one exists, to
 * unload unused resources.
 */
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
	public class SpriteLoader : MonoBehaviour
	{
		public string Path;
		private Image _image;

		/// <summary>
		/// Looks up the Image on first use and caches it; it keeps looking while none is found.
		/// </summary>
		private Image image
		{
			get
			{
				if (_image == null)
				{
					_image = gameObject.GetComponent<Image>();
				}

				return _image;
			}
		}

		private void OnEnable ()
		{
			Sprite sprite = Resources.Load<Sprite>(Path);
			if (sprite == null)
			{
				return;
			}

			if (image != null)
			{
				image.sprite = sprite;
			}
		}

		private void OnDisable ()
		{
			if (image == null)
			{
				return;
			}

			image.sprite = null;
			if (ResourcesManager.Instance != null)
			{
				ResourcesManager.Instance.UnloadUnusedResources();
			}
		}
	}
}
