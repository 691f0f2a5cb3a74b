/*
 * End-screen panel reachable through a static instance set on enable. SetActive toggles the panel
 * and the animator's show flag; Update clears that flag once MissionBehavior.Instance is null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FinalWindow : MonoBehaviour
{
public static FinalWindow instance;

[SerializeField]
private GameObject finalScreen;
[SerializeField]
private GameObject[] emblems;
[SerializeField]
private TextMeshProUGUI topText, bottomText;
[SerializeField]
private Animator animator;
private bool showUI = false;

private void OnEnable()
{
    instance = this;
}

private void Update()
{
    if (MissionBehavior.Instance == null && showUI)
    {
        showUI = false;
        Show(showUI);
    }
}

public void SetActive(bool value)
{
    finalScreen.SetActive(value);
    Show(value);
}

private void Show(bool value)
{
    animator.SetBool("show", value);
    showUI = value;
}

public void SetEmblem(uint ID)
{
    for(int i = 0; i < 3; i++)
    {
        // Only indices 0 to 2 are visited; an ID above 2 hides every emblem.
        emblems[i].SetActive(i == ID);
    }
}

public void SetTopText(string text)
{
    topText.text = text;
}

public void SetBottomText(string text)
{
    bottomText.text = text;
}
}
