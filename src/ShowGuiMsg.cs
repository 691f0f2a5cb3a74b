using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Timed messages on the game screen: _SetMsg shows instructions and item hints on msgText, and
/// _SetStartOrFinishMessages shows the mission start or finish line on startOrFinishText. Each text
/// is coloured by its DebugColor and cleared after its time, unless a newer message replaced it.
/// </summary>
public class ShowGuiMsg : MonoBehaviour
{
    public enum DebugColor
    {
        instructions,
        itemText
    }

    private static ShowGuiMsg instance;
    public static ShowGuiMsg Instance { get { return instance; } }

    string debugTitle = "ShowGuiMsg: ";

    [SerializeField] Text msgText;
    [SerializeField] Text startOrFinishText;
    [SerializeField] float msgTimer = 4f;
    [SerializeField] float startOrFinishTimer = 5f;
    [SerializeField] Color instructionsColor = Color.white;
    [SerializeField] Color itemTextColor = Color.yellow;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    public void _SetMsg(string msg, DebugColor color)
    {
        DebugManager.Log(debugTitle + msg + " TIME " + Time.time);
        msgText.color = _GetColor(color);
        msgText.text = msg;
        CancelInvoke("_ClearMsg");
        Invoke("_ClearMsg", msgTimer);
    }

    public void _SetStartOrFinishMessages(string msg, DebugColor color)
    {
        DebugManager.Log(debugTitle + msg + " TIME " + Time.time);
        startOrFinishText.color = _GetColor(color);
        startOrFinishText.text = msg;
        CancelInvoke("_ClearStartOrFinishMessages");
        Invoke("_ClearStartOrFinishMessages", startOrFinishTimer);
    }

    Color _GetColor(DebugColor color)
    {
        if (color == DebugColor.itemText)
        {
            return itemTextColor;
        }
        return instructionsColor;
    }

    void _ClearMsg()
    {
        msgText.text = "";
    }

    void _ClearStartOrFinishMessages()
    {
        startOrFinishText.text = "";
    }
}
