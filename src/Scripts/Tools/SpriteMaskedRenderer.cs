/*
 * Hands a mask texture and three tint colours to this object's renderer through a
 * MaterialPropertyBlock. Objects can then differ in tint without each needing its own material.
 * SetNewSprite swaps the main sprite and the mask together; InitColors reapplies the stored mask
 * and the current colours.
 */
using UnityEngine;

namespace Assets.Scripts.Tools
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(SpriteRenderer))]
	public class SpriteMaskedRenderer : MonoBehaviour
	{
		[Tooltip("Color for RED mask channel")]
		public Color Color1 = Color.white;
		[Tooltip("Color for GREEN mask channel")]
		public Color Color2 = Color.white;
		[Tooltip("Color for BLUE mask channel")]
		public Color Color3 = Color.white;

		public Sprite MaskSprite;

		private Renderer _cachedRenderer;
		private SpriteRenderer _spriteRenderer;

		/// <summary>
		/// ExecuteInEditMode makes Awake run in the editor as well, so both renderers are cached
		/// there too.
		/// </summary>
		private void Awake ()
		{
			_cachedRenderer = GetComponent<Renderer>();
			_spriteRenderer = GetComponent<SpriteRenderer>();
		}

		private void Update ()
		{
		}

		public void SetNewSprite (Sprite mainSprite, Sprite maskSprite)
		{
			_spriteRenderer.sprite = mainSprite;

			if (_cachedRenderer == null)
			{
				return;
			}

			// Reads the current block first so that other properties already set on this renderer
			// survive; only the mask and colour entries are overwritten.
			MaterialPropertyBlock block = new MaterialPropertyBlock();
			_cachedRenderer.GetPropertyBlock(block);
			block.SetTexture("_MaskTex", maskSprite.texture);

			// Kept so that a later InitColors call can reapply the same mask.
			MaskSprite = maskSprite;

			block.SetColor("_Color1", Color1);
			block.SetColor("_Color2", Color2);
			block.SetColor("_Color3", Color3);
			
			_cachedRenderer.SetPropertyBlock(block);
		}

		internal void InitColors()
		{
			if (_cachedRenderer == null)
			{
				return;
			}

			MaterialPropertyBlock block = new MaterialPropertyBlock();
			_cachedRenderer.GetPropertyBlock(block);
			// With no stored mask only the colours change, and any mask texture already in the
			// block stays.
			if (MaskSprite != null)
			{
				block.SetTexture("_MaskTex", MaskSprite.texture);
			}
			block.SetColor("_Color1", Color1);
			block.SetColor("_Color2", Color2);
			block.SetColor("_Color3", Color3);

			_cachedRenderer.SetPropertyBlock(block);
		}
	}
}
