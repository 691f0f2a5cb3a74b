using UnityEngine;

/// <summary>
/// A person of a mission cutscene, placed in the scene by the mission. When MissionBehavior hands it
/// the action it waits for (reachLocation_byFoot by default: the player got there), it shows its
/// objects and fires the Animator trigger "action" on the Animators under it. The mission or its
/// chat destroys it when the scene is over.
/// </summary>
public class MissionNpcCutScene : MonoBehaviour
{
    static MissionNpcCutScene instance;
    public static MissionNpcCutScene Instance { get { return instance; } }

    string debugTitle = "MissionNpcCutScene: ";

    [SerializeField] _MissionActions actionToReact = _MissionActions.reachLocation_byFoot;
    [SerializeField] GameObject[] objsToShowOnAction;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    public void _OnActionEvent(_MissionActions action)
    {
        if (action != actionToReact)
            return;

        DebugManager.Log(debugTitle + transform.name + " reacts to " + action + " at " + Time.time);

        for (int i = 0; i < objsToShowOnAction.Length; i++)
        {
            if (objsToShowOnAction[i] != null)
                objsToShowOnAction[i].SetActive(true);
        }

        Animator[] animators = GetComponentsInChildren<Animator>();
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].SetTrigger("action");
        }
    }

    public void _ForceDestroy()
    {
        DebugManager.Log(debugTitle + "destroyed by the mission at " + Time.time);
        Destroy(gameObject);
    }
}
