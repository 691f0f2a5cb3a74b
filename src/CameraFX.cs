using UnityEngine;

/// <summary>
/// The game camera's post effects, switched by the options' camera FX setting (MainManager's camFX:
/// 0 off, anything else on). Depth of field is also switched on its own: cutscenes and chats take it
/// off and turn it back on afterwards, which happens only while the camera FX setting is on.
/// _testMove is a test switch that keeps CamBob from bobbing the camera.
/// </summary>
public class CameraFX : MonoBehaviour
{
    private static CameraFX instance;
    public static CameraFX Instance { get { return instance; } }

    string debugTitle = "CameraFX: ";

    [SerializeField] Behaviour[] cameraEffects; // every effect but depth of field
    [SerializeField] Behaviour depthOfField;
    public bool _testMove;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    public void _EnableFx()
    {
        DebugManager.Log(debugTitle + "efeitos ligados");
        _SetEffects(true);
    }

    public void _DisableFx()
    {
        DebugManager.Log(debugTitle + "efeitos desligados");
        _SetEffects(false);
    }

    public void _EnableDoFOnly()
    {
        if (MainManager.Instance._GetCameraFX_Int != 0)
        {
            depthOfField.enabled = true;
        }
    }

    public void _DisableDoFOnly()
    {
        depthOfField.enabled = false;
    }

    public void _CheckFX()
    {
        if (MainManager.Instance._GetCameraFX_Int == 0)
        {
            _DisableFx();
        }
        else
        {
            _EnableFx();
        }
    }

    void _SetEffects(bool on)
    {
        for (int i = 0; i < cameraEffects.Length; i++)
        {
            cameraEffects[i].enabled = on;
        }
        depthOfField.enabled = on;
    }
}
