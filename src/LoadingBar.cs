/*
 * Loops an Image's fill from empty to full, adding speed per second; speed 0.5 gives a two-second
 * cycle.
 */
using UnityEngine;
using UnityEngine.UI;


public class loadingbar : MonoBehaviour
{

    RectTransform rectComponent;
    Image imageComp;
    public float speed;


    // Use this for initialization
    void Start()
    {
        rectComponent = GetComponent<RectTransform>();
        imageComp = rectComponent.GetComponent<Image>();
        imageComp.fillAmount = 0;
    }
    // Update is called once per frame
    void Update()
    {

        // The Image clamps fill at 1, so the overshooting step lands exactly on 1 and the next
        // frame restarts from empty.
        if (imageComp.fillAmount != 1)
        {
            imageComp.fillAmount += Time.deltaTime * speed;
        }
        else
        {
            imageComp.fillAmount = 0;
        }
    }
}
