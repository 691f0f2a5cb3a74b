/*
 * On enable, registers this camera as the static instance, sets its far clip plane and applies the
 * anti-aliasing level from OptionsMenu to its PostProcessLayer. SetCameraAntialiasingLevel can be
 * called again at any time and acts on the most recently enabled camera.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class CameraViewDistance : MonoBehaviour
{

    static CameraViewDistance instance;


    static PostProcessLayer postprocesslayer;

    /// <summary>
    /// All four distances are 750 units, and only PcViewDistance is read.
    /// </summary>
    float EditorViewDistance = 750f, PcViewDistance = 750f, ConsoleViewDistance = 750f, SwitchViewDistance = 750f;

    private void OnEnable()
    {
        instance = this;
        postprocesslayer = null;
        SetViewDistance();
        SetCameraAntialiasingLevel(OptionsMenu.GetAntiAliasingLevel());

    }

    void SetViewDistance()
    {
        float ViewDistance = PcViewDistance; // Default: Windows

        // apply view distance to camera
        gameObject.GetComponent<Camera>().farClipPlane = ViewDistance;
    }

    public static void SetCameraAntialiasingLevel(int AntialiasingLevel)
    {
        // Does nothing before a camera has been enabled, or when that camera has no
        // PostProcessLayer.
        if (instance == null)
        {
            return;
        }


        // Looked up once per enabled camera, then reused from the static field.
        if (postprocesslayer == null)
        {
            postprocesslayer = instance.gameObject.GetComponent<PostProcessLayer>();
        }


        if (postprocesslayer != null)
        {
            PostProcessLayer.Antialiasing MyAntialiasingSetting;

            // Levels 0 to 3 map to None, FXAA, SMAA and TAA; any other value, e.g. -1 or 7, falls
            // back to FXAA.
            switch (AntialiasingLevel)
            {
                case 0:
                    MyAntialiasingSetting = PostProcessLayer.Antialiasing.None;
                    break;
                case 1: // FXAA
                    MyAntialiasingSetting = PostProcessLayer.Antialiasing.FastApproximateAntialiasing;
                    break;
                case 2: // SMAA
                    MyAntialiasingSetting = PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing;
                    break;
                case 3: // TAA
                    MyAntialiasingSetting = PostProcessLayer.Antialiasing.TemporalAntialiasing;
                    break;
                default:
                    MyAntialiasingSetting = PostProcessLayer.Antialiasing.FastApproximateAntialiasing;
                    break;
            }

            postprocesslayer.antialiasingMode = MyAntialiasingSetting;
        }

    }
}
