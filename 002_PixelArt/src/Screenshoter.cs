/*
 * Renders the area of the result frame into an offscreen texture with the world camera. When the
 * account is not premium it adds a watermark, then reads a centred square into a Texture2D for the
 * callback. The camera position and orthographic size are saved before rendering and restored
 * afterwards. Instance is set in Start, so it is null before that.
 */
using System.Collections;
using PixelArt.ColoringResult;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class Screenshoter : MonoBehaviour
{
    public Material Watermark;

    private static Screenshoter _instance;
	private RenderTexture _renderTex;
    private float _orthographicSize;

#region Accessors
    public static Screenshoter Instance
    {
        get { return _instance; }
    }
#endregion

    void Start()
    {
        _instance = this;
    }

    /// <summary>
    /// A null callback skips the capture completely.
    /// </summary>
    public void Take(System.Action<Texture2D> cb, float duration = 0f)
    {
        if (cb != null) StartCoroutine(TakeCoroutine(cb, duration));
    }

    IEnumerator TakeCoroutine(System.Action<Texture2D> cb, float duration = 0f)
    {
        Camera worldCamera = Game.Instance.WorldCamera;
        Vector3 defaultPosition = worldCamera.transform.position;
        float defaultOrthographicSize = worldCamera.orthographicSize;

        // Height over width. For a 1080 by 1920 screen this is about 1.778.
        float aspect = (float)Screen.height / Screen.width;

        if (duration > 0)
            yield return new WaitForSeconds(duration);

        // The render texture and orthographic size are computed on the first capture only and
        // reused afterwards, so a later change of screen size is not picked up.
        if (_renderTex == null)
        {
            Rect rect = GetComponent<RectTransform>().rect;
            rect = new Rect(rect.x, worldCamera.pixelHeight - rect.y - rect.height, rect.width, rect.height);
            var maxVal = Mathf.Max(rect.width, rect.height);
            // The texture is 1080 wide, and its height follows the screen aspect, giving 1920 for
            // the example above.
            _renderTex = new RenderTexture(1080, (int)(1080 * aspect), 24, RenderTextureFormat.ARGB32);
            _orthographicSize = worldCamera.transform.localToWorldMatrix.MultiplyVector(new Vector3(maxVal / 2, 0, 0)).x * aspect;
        }

        Singleton<ScreenRenderer>.Instance.SetRenderTarget(_renderTex);
        Singleton<ScreenRenderer>.Instance.AwakeCamera();
        worldCamera.transform.position = Singleton<ColoringResultScreen>.Instance.Frame.position;
        worldCamera.orthographicSize = _orthographicSize;

        // Waits one frame so the camera renders into the target before its pixels are read.
        yield return null;

        RenderTexture def = RenderTexture.active;
        RenderTexture.active = _renderTex;
        // A width-by-width square centred vertically. With 1080 by 1920, y is (1 - 0.5625) × 1920
        // / 2 = 420, leaving 420 pixels above and below the 1080 square.
        var texRect = new Rect(0, (1f - (1f/aspect))*_renderTex.height / 2, _renderTex.width, _renderTex.width);
        if (!Hive.IO.StorageFiles.StorageFileSingleton<PixelArt.GameData>.Instance.PremiumAccount)
        {
            var wTOh = ((float)_renderTex.width)/((float)_renderTex.height);
            // The mark rectangles' y values are shifted by the crop's bottom edge as a fraction of
            // the height, 420/1920 in the example, so they sit relative to the square.
            var markRect = new Vector4(0.7f, 0.065f*wTOh + texRect.y/_renderTex.height, 0.25f, 0.07f*wTOh);
            Watermark.SetVector("_MarkRect", markRect);

            var markRect2 = new Vector4(0.05f, 0.05f*wTOh + texRect.y/_renderTex.height, 0.25f, 0.09f*wTOh);
            Watermark.SetVector("_MarkRect2", markRect2);
            Graphics.Blit(null, _renderTex, Watermark);
        }

        Texture2D tex = new Texture2D(_renderTex.width, _renderTex.width);

        tex.name = "Screenshot";
        tex.hideFlags = HideFlags.DontSave;

        tex.ReadPixels(texRect, 0, 0, false);
        tex.Apply();
        // The previous active render texture and the camera state are restored before the callback
        // runs.
        RenderTexture.active = def;

        Singleton<ScreenRenderer>.Instance.SetRenderTarget(null);
        worldCamera.transform.position = defaultPosition;
        worldCamera.orthographicSize = defaultOrthographicSize;

        cb(tex);
    }

    void OnDestroy()
    {
        if (_renderTex != null)
        {
        	_renderTex.Release();
            _renderTex.SafeDestroy();
        }
    }
}
