/*
 * Repeats an Image fill animation from empty to full at speed fills per second; speed 2 refills
 * every half second.
 */
using UnityEngine;
using UnityEngine.UI;

public class loadingcolorful : MonoBehaviour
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

        // Fill is clamped to 1 when set, so the reset branch runs on the frame after the bar
        // fills.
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
