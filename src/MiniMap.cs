/*
 * Renders cam into a new 256 by 256 RenderTexture with a 16-bit depth buffer and shows it in
 * rawimage. ReText enables the camera object, releases the texture, rebinds it and disables the
 * camera again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour {
    public RawImage rawimage;
    public RenderTexture rt;
    public Camera cam;
    // Use this for initialization
    void Start () {
        rt = new RenderTexture(256, 256,16);
        cam.targetTexture = rt;
        // Release frees the GPU copy. Unity recreates it the next time the camera renders into it.
        rt.Release();
        rawimage.texture = rt;

	}
    void ReText()
    {
        cam.gameObject.active = true;
        rt.Release();
        rawimage.texture = rt;
        cam.gameObject.active = false;
    }
}
