/*
 * Captures the screen into a texture and shows it on an Image whose parent serves as an overlay,
 * then turns off cameras so the still picture stands in for the live scene. The list version hides
 * the window, cursor and loader canvases, the card camera and the tooltip, and waits for the end
 * of the frame. It then reads the screen pixels, sizes the image 1536 high at screen aspect,
 * disables the listed objects' cameras, restores the UI and runs the callback. HideBlur hides the
 * overlay and enables those cameras again. _cameras keeps each object's Camera lookup across
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.UI;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
  public class PrintScreen : MonoBehaviour
  {
    /// <summary>
    /// Assigned in Awake, so one instance must have woken before callers use it.
    /// </summary>
    public static PrintScreen Instance;
    public Image Image;
    public RectTransform ImageTransform;

    /// <summary>
    /// Looked up by name on the first list snapshot and kept for later calls.
    /// </summary>
    private Camera CardCamera;

    /// <summary>
    /// Keyed by GameObject so GetComponent runs only once per object, shared by TakeSnapshot and
    /// HideBlur.
    /// </summary>
    private Dictionary<GameObject, Camera> _cameras = new Dictionary<GameObject, Camera>();
    
    private void Awake()
    {
      Instance = this;
    }

    public void Render(List<GameObject> goList, Action action = null)
      => StartCoroutine(TakeSnapshot(goList, action));

    public void RenderOne(Camera cam) => StartCoroutine(TakeSnapshot(cam));

    public void HideBlur(List<GameObject> goList)
    {
      Image.transform.parent.gameObject.SetActive(false);
      foreach (var go in goList)
      {
        if (go != null)
        {
          if (!_cameras.ContainsKey(go))
          {
            _cameras.Add(go, go.GetComponent<Camera>());
          }

          _cameras[go].enabled = true;
        }

      }
    }
    
    /// <summary>
    /// Renders one camera, shows the captured image on the overlay, then turns that camera off.
    /// </summary>
    public IEnumerator TakeSnapshot(Camera cam)
    {
      // Pixels are read after the frame's rendering has finished so the buffer holds the complete
      // image.
      yield return new WaitForEndOfFrame();

      Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
      cam.Render();

      texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
      texture.Apply();
      
      var rec = new Rect(0, 0, texture.width, texture.height);

      // The sprite has a centred pivot and 100 pixels per unit.
      Image.sprite = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100);
      Image.transform.parent.gameObject.SetActive(true);

      cam.enabled = false;
    }

    public IEnumerator TakeSnapshot(List<GameObject> goList, Action action = null)
    {
      WindowController.I.gameObject.SetActive(false);
      CursorCanvasInstance.Instance.gameObject.SetActive(false);
      // Whether the loader was visible is remembered, so it is shown again only if it had been
      // shown before.
      bool loader = LoaderCanvasInstance.Instance.gameObject.activeSelf;
      if (loader)
      {
        LoaderCanvasInstance.Instance.gameObject.SetActive(false);
      }

      if (CardCamera == null)
      {
        var cardcamerago = GameObject.Find("CardCamera");
        if (cardcamerago != null)
        {
          CardCamera = cardcamerago.GetComponent<Camera>();
        }
      }
      if (CardCamera != null)
      {
        CardCamera.enabled = false;
      }
      
      ToolTipController.Instance.Hide();

      // The hidden UI is left out of this frame's render, so it does not appear in the capture.
      yield return new WaitForEndOfFrame();

      Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

      // Aspect ratio: on 1920x1080 this is about 1.78, giving a size of about 2731 by 1536.
      float rait = (float) Screen.width / Screen.height;

      texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
      texture.Apply();
      
      var rec = new Rect(0, 0, texture.width, texture.height);

      Image.sprite = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f), 100);
      ImageTransform.sizeDelta = new Vector2(1536 * rait, 1536);
      Image.transform.parent.gameObject.SetActive(true);

      // The cameras are turned off only after the capture, because the capture needs them to
      // render.
      foreach (var go in goList)
      {
        if (go != null)
        {
          if (!_cameras.ContainsKey(go))
          {
            _cameras.Add(go, go.GetComponent<Camera>());
          }

          _cameras[go].enabled = false;
        }

      }
      
      WindowController.I.gameObject.SetActive(true);
      CursorCanvasInstance.Instance.gameObject.SetActive(true);
      if (CardCamera != null)
      {
        CardCamera.enabled = true;
      }

      if (loader)
      {
        LoaderCanvasInstance.Instance.gameObject.SetActive(true);
      }

      // The callback runs after the UI is restored, then unused resources are unloaded if a
      // resource manager exists.
      action?.Invoke();
      if (ResourcesManager.Instance != null)
      {
        ResourcesManager.Instance.UnloadUnusedResources();
      }
    }
  }
}
