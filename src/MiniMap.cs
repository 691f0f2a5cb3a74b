using UnityEngine;

/// <summary>
/// The minimap of the game scene: mapObj is shown or hidden with the HUD, mapCamera draws the map in
/// its viewport on the screen, and missionMarker is the symbol of the current mission destiny, which
/// follows that destiny while it is set.
/// </summary>
public class MiniMap : MonoBehaviour
{
    private static MiniMap instance;
    public static MiniMap Instance { get { return instance; } }

    string debugTitle = "MiniMap: ";

    [SerializeField] GameObject mapObj;
    [SerializeField] Camera mapCamera;
    [SerializeField] GameObject missionMarker;

    Transform missionDestiny;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    void LateUpdate()
    {
        if (missionDestiny != null)
        {
            missionMarker.transform.position = missionDestiny.position;
        }
    }

    public void _ShowMap()
    {
        mapObj.SetActive(true);
    }

    public void _HideMap()
    {
        mapObj.SetActive(false);
    }

    public void _ShowMap_Toogle(bool show)
    {
        mapObj.SetActive(show);
    }

    /// <summary>
    /// Keeps the map square on any screen: the viewport keeps its height and its right edge, and its
    /// width follows the screen's aspect ratio.
    /// </summary>
    public void _RecalculateAspectRadioForMap()
    {
        Rect viewport = mapCamera.rect;
        float rightEdge = viewport.x + viewport.width;
        viewport.width = viewport.height * Screen.height / Screen.width;
        viewport.x = rightEdge - viewport.width;
        mapCamera.rect = viewport;
        DebugManager.Log(debugTitle + "mapa ajustado para " + Screen.width + "x" + Screen.height);
    }

    public void _MissionMarker_TurnOFF()
    {
        missionDestiny = null;
        missionMarker.SetActive(false);
    }

    public void _MissionMarker_SetDestiny(Transform destiny)
    {
        DebugManager.Log(debugTitle + "destino da missao: " + destiny.name + " TIME " + Time.time);
        missionDestiny = destiny;
        missionMarker.transform.position = destiny.position;
        missionMarker.SetActive(true);
    }
}
