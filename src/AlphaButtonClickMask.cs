/*
 * Makes a UI Image accept clicks only where its sprite is visible. Unity's raycaster calls
 * IsRaycastLocationValid for each hit, which maps the screen point into the sprite's texture and
 * tests that pixel's alpha. Start caches the Image and checks whether its texture can be read.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaButtonClickMask : MonoBehaviour, ICanvasRaycastFilter
{
	public void Start()
	{
		this._image = GetComponent<Image>();
		Texture2D texture = this._image.sprite.texture;
		bool unreadable = false;
		if (texture != null)
		{
			try
			{
				// Called only as a probe: it throws when the texture is not readable, and
				// IsRaycastLocationValid reads pixels too.
				texture.GetPixels32();
			}
			catch (UnityException ex)
			{
				Debug.LogError(ex.Message);
				unreadable = true;
			}
		}
		else
		{
			unreadable = true;
		}
		if (unreadable)
		{
			Debug.LogError("This script need an Image with a readbale Texture2D to work.");
		}
	}

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		Vector2 localPoint;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(this._image.rectTransform, sp, eventCamera, out localPoint);
		Vector2 pivot = this._image.rectTransform.pivot;
		// For example, pivot (0.5,0.5), a 200-wide rect and local x 50 give 0.75; a 64-wide sprite
		// at x 0 in a 128-wide texture then gives u = 0.375.
		Vector2 normalized = new Vector2(pivot.x + localPoint.x / this._image.rectTransform.rect.width, pivot.y + localPoint.y / this._image.rectTransform.rect.height);
		Vector2 uv = Vector2.zero;
		uv.x = this._image.sprite.rect.x + normalized.x * this._image.sprite.rect.width;
		uv.y = this._image.sprite.rect.y + normalized.y * this._image.sprite.rect.height;
		uv.x /= this._image.sprite.texture.width;
		uv.y /= this._image.sprite.texture.height;
		return this._image.sprite.texture.GetPixelBilinear(uv.x, uv.y).a > 0.1f;
	}

	protected Image _image;
}
