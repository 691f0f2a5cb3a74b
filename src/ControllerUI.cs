/*
 * Shows a paged selection indicator driven by horizontal UI input. While enabled, a coroutine
 * polls the UIHorizontal axis each frame, steps a 1-based Selection within
 * 1..selectionElements.Count, and after each step ignores input for InputDelay seconds of unscaled
 * time. UpdateSelection redraws the dot sprites, hides each arrow at its end, and activates only
 * the matching image from the detected controller's list while hiding all other controller lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControllerUI : MonoBehaviour
{
[Header("Selection Images"), SerializeField]
private Sprite ActivePointImage;
[SerializeField]
private Sprite InActivePointImage;
[SerializeField]
private GameObject LeftArrow;
[SerializeField]
private GameObject RightArrow;
[SerializeField]
private int Selection = 1;
private float InputDelay = 0.3f;
/// <summary>
/// Counted down with unscaled time, so the delay still elapses while Time.timeScale is zero.
/// </summary>
private float DelayTimer = 0;
[SerializeField]
private List<Image> selectionElements = new List<Image>();

[Header("Controller Images"), SerializeField]
private List<GameObject> controllerImagesPc = new List<GameObject>();
[SerializeField]
private List<GameObject> controllerImagesPS4 = new List<GameObject>();
[SerializeField]
private List<GameObject> controllerImagesXBox = new List<GameObject>();
[SerializeField]
private List<GameObject> controllerImagesSwitch = new List<GameObject>();
[SerializeField]
private List<GameObject> controllerImagesSwitchProController = new List<GameObject>();



private void OnEnable()
{
    Debug.Log("Input found: " + ControllerChecks.GetControllerName(0));
    Selection = 1;
    // Kept so OnDisable stops this same enumerator instance.
    updateInputRoutine = UpdateInput();
    StartCoroutine(updateInputRoutine);
    UpdateSelection();
}

private void OnDisable()
{
    Selection = 1;
    StopCoroutine(updateInputRoutine);
}

private IEnumerator updateInputRoutine;

private bool UpdateInputRunning = false;
private IEnumerator UpdateInput()
{
    if(UpdateInputRunning)
    {
        yield return null;
        yield break;
    }

    while (true)
    {
        // With the 0.3 s delay, holding the stick steps about three times a second instead of
        // every frame.
        while (DelayTimer > 0)
        {
            yield return new WaitForEndOfFrame();
            DelayTimer -= Time.unscaledDeltaTime;
        }

        if (DelayTimer < 0)
            DelayTimer = 0;

        // The 0.1 threshold ignores small stick deflection.
        if (InputManager.player.GetAxis("UIHorizontal") >= 0.1f)
            ElementForward();

        if (InputManager.player.GetAxis("UIHorizontal") <= -0.1f)
            ElementBack();

        UpdateSelection();
        yield return new WaitForEndOfFrame();
    }
}

private void ElementForward()
{
    DelayTimer = InputDelay;
    // With three elements, Selection 3 steps to 4 and is clamped back to 3, so pushing right at
    // the end only restarts the delay.
    Selection++;

    if (Selection < 1)
        Selection = 1;

    // With an empty list, Count is 0, so Selection ends at 0 and activeSelectionIndex becomes -1:
    // no dot is highlighted and both arrows are hidden.
    if (Selection > selectionElements.Count)
        Selection = selectionElements.Count;
}

private void ElementBack()
{
    DelayTimer = InputDelay;

    Selection--;

    if (Selection < 1)
        Selection = 1;

    if (Selection > selectionElements.Count)
        Selection = selectionElements.Count;
}

private void UpdateSelection()
{
    int activeSelectionIndex = Selection - 1;

    if (LeftArrow != null)
    {
        if (Selection <= 1)
            LeftArrow.SetActive(false);
        else
            LeftArrow.SetActive(true);
    }

    if (RightArrow != null)
    {
        if (Selection >= selectionElements.Count)
            RightArrow.SetActive(false);
        else
            RightArrow.SetActive(true);
    }

    for (int i = 0; i < selectionElements.Count; i++)
    {
        if (activeSelectionIndex == i)
            selectionElements[i].sprite = ActivePointImage;
        else
            selectionElements[i].sprite = InActivePointImage;
    }

    // PC images are the fallback; the checks run in order, so Xbox takes priority over PS4, then
    // Switch Pro, then Joy-Con.
    List<GameObject> controllerSprite = controllerImagesPc;

    if (ControllerChecks.IsXboxControllerActive())
        controllerSprite = controllerImagesXBox;
    else if (ControllerChecks.IsPS4ControllerActive())
        controllerSprite = controllerImagesPS4;
    else if (ControllerChecks.IsSwitchProControllerActive())
        controllerSprite = controllerImagesSwitchProController;
    else if (ControllerChecks.IsSwitchJoyconControllerActive())
        controllerSprite = controllerImagesSwitch;


    // Every non-chosen list is hidden, so a change of controller type leaves no image from the
    // previous one visible.
    if (controllerSprite != controllerImagesPc)
    {
        foreach (GameObject go in controllerImagesPc)
            go.SetActive(false);
    }

    if (controllerSprite != controllerImagesXBox)
    {
        foreach (GameObject go in controllerImagesXBox)
            go.SetActive(false);
    }

    if (controllerSprite != controllerImagesPS4)
    {
        foreach (GameObject go in controllerImagesPS4)
            go.SetActive(false);
    }

    if (controllerSprite != controllerImagesSwitch)
    {
        foreach (GameObject go in controllerImagesSwitch)
            go.SetActive(false);
    }

    if (controllerSprite != controllerImagesSwitchProController)
    {
        foreach (GameObject go in controllerImagesSwitchProController)
            go.SetActive(false);
    }


    // Image i of the chosen list pairs with dot i, so at most one image from it is active.
    for (int i = 0; i < controllerSprite.Count; i++)
    {
        if (activeSelectionIndex == i)
            controllerSprite[i].SetActive(true);
        else
            controllerSprite[i].SetActive(false);
    }
}
}
