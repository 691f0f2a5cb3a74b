using UnityEngine;
using UnityEngine.UI;

public class Scrollingtext : MonoBehaviour
{
[Header("Scroll Settings")]
public GameObject ScrollContent; //Content of scroll
public GameObject ScrollWindow; //Window the content is moved in
public float ScrollSpeed = 100; //Speed in which the content moves
public float StartOffset = 150; // The offset from bottom from wich the content is started to scroll from

[Header("UI Elements")]
public Mask mask;
public Image textBackground;

private void OnEnable()
{
    if (ScrollContent == null)
    {
        ScrollContent = this.gameObject;
    }

    if(mask != null)
        mask.enabled = true;

    if (textBackground != null)
        textBackground.color = new Color(textBackground.color.r, textBackground.color.g, textBackground.color.b, 0);

    UpdatePosition(StartOffset);
}

private void Update()
{
    float TargetYPosition = ScrollContent.transform.localPosition.y + Time.deltaTime * ScrollSpeed;
    UpdatePosition(TargetYPosition);
}

private void UpdatePosition(float TargetYPosition)
{
    float ScrollWindowHeightHalf = ScrollWindow.GetComponent<RectTransform>().rect.height / 2;
    float ScrollContentHeight = ScrollContent.GetComponent<RectTransform>().rect.height;

    if (TargetYPosition >= ScrollContentHeight + ScrollWindowHeightHalf)
    {
        //Loop the scroll
        TargetYPosition = -ScrollWindowHeightHalf;
    }

    ScrollContent.transform.localPosition = new Vector3(ScrollContent.transform.localPosition.x, TargetYPosition, ScrollContent.transform.localPosition.z);
}
}
