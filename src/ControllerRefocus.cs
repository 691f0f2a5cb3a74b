/*
 * Keeps controller focus usable in menus that are also driven by a mouse. Objects the player
 * focuses are recorded in selectOrder, newest last. When a stick moves while nothing active is
 * selected, focus returns to the newest entry that is still active. Mouse movement, detected
 * against a position sampled every half second, clears the selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// The ControllerRefocus keeps track of the last selected button,
/// and can refocus onto the "most recently used" button, should
/// an object lose focus
/// </summary>
public class ControllerRefocus : MonoBehaviour
{
    float MouseDetectionTimer = 0.5f;

    GameObject lastselect;
    [SerializeField] List<GameObject> selectOrder = new List<GameObject>();

    Vector3 lastSavedMousePosition;
    IEnumerator mouseDetection;


    [Space]
    public GameObject[] InitButtonOrder;

    // Use this for initialization
    void OnEnable()
    {
        StartCoroutine(SetCursor(true));
        mouseDetection = DetectLastMousePosition();
        StartCoroutine(mouseDetection);

        // Added in array order on every enable, so the last InitButtonOrder entry becomes the
        // first refocus target.
        for (int i = 0; i < InitButtonOrder.Length; i++)
        {
            AddObjectToSelectionOrder(InitButtonOrder[i]);
        }

    }

    void OnDisable()
    {
        Cursor.visible = false;
        StopCoroutine(mouseDetection);
    }

    IEnumerator SetCursor(bool visible)
    {
        yield return new WaitForEndOfFrame();
        Cursor.visible = visible;
    }

    // Update is called once per frame
    void Update()
    {
        // Compares against the periodic sample, so it stays true for up to half a second after the
        // mouse stops.
        bool IsMouseMoving = lastSavedMousePosition != Input.mousePosition;


        // get all axis from both controller sticks
        bool isAxisUsed = false;
        float L_YAxis = InputManager.player.GetAxis("Left Stick Y");
        float L_XAxis = InputManager.player.GetAxis("Left Stick X");
        float R_XAxis = InputManager.player.GetAxis("Right Stick X");
        float R_YAxis = InputManager.player.GetAxis("Right Stick Y");
        // Any stick axis beyond ±0.1 counts as controller use; smaller values are ignored.
        if (L_YAxis > 0.1f || L_YAxis < -0.1f || L_XAxis > 0.1f || L_XAxis < -0.1f || R_XAxis > 0.1f || R_XAxis < -0.1f || R_YAxis > 0.1f || R_YAxis < -0.1f)
        {
            isAxisUsed = true;
        }


        // Control focus
        // preserved focus if focus was lost and controller button was used
        if (isAxisUsed && EventSystem.current.currentSelectedGameObject == null || isAxisUsed && !EventSystem.current.currentSelectedGameObject.activeInHierarchy)
        {
            // Walks from newest to oldest and stops at the first active entry; if none is active,
            // the selection stays unchanged.
            for (int i = selectOrder.Count - 1; i >= 0; i--)
            {
                if (selectOrder[i] != null && selectOrder[i].activeInHierarchy)
                {
                    EventSystem.current.SetSelectedGameObject(selectOrder[i]);
                    break;
                }

            }
        }
        // create list of last selected objects
        else if ((EventSystem.current.IsPointerOverGameObject() && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.activeInHierarchy)
            || (InputManager.player.GetAnyButtonDown() && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.activeInHierarchy))
        {
            // Records the current selection when the pointer is over UI or any controller button
            // is pressed, provided that selection is active.
            GameObject currentselect = EventSystem.current.currentSelectedGameObject;
            AddObjectToSelectionOrder(currentselect);
        }




        // Runs after refocusing, so in a frame with both stick and mouse movement the selection
        // ends up cleared.
        if (IsMouseMoving)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }




    }

    IEnumerator DetectLastMousePosition()
    {
        yield return new WaitForEndOfFrame();
        while (true)
        {
            lastSavedMousePosition = Input.mousePosition;

            // The real-time wait keeps sampling while timeScale is 0.
            yield return new WaitForSecondsRealtime(MouseDetectionTimer);
        }
    }


    /// <summary>
    /// Adds a gameobject to the button reselection list
    /// </summary>
    void AddObjectToSelectionOrder(GameObject target)
    {
        GameObject currentselect = target;

        if (lastselect != currentselect)
        {

            if (currentselect.activeInHierarchy)
            {
                // Removing first moves a repeated object to the newest end instead of duplicating
                // it.
                if (selectOrder.Contains(currentselect))
                {
                    selectOrder.Remove(currentselect);
                }
                selectOrder.Add(currentselect);

            }


            // Destroyed objects compare equal to null under Unity's operator, so they are dropped
            // here.
            selectOrder.RemoveAll(item => item == null);

            // Once an add brings the count to 10, the oldest entry is dropped, leaving at most
            // nine.
            if (selectOrder.Count >= 10)
            {
                selectOrder.RemoveAt(0);
            }
        }

    }

}
