/*
 * Spins the attached UI element about its z axis by rotateSpeed degrees per second in the positive
 * direction; deltaTime keeps the speed independent of frame rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class rotatetotate : MonoBehaviour
{
    RectTransform rectComponent;
    Image imageComp;
    public float rotateSpeed = 200f;

    bool up;

    // Use this for initialization
    void Start()
    {
        rectComponent = GetComponent<RectTransform>();
        imageComp = rectComponent.GetComponent<Image>();

    }

    // Update is called once per frame
    void Update()
    {

        float Multiplier = rotateSpeed * Time.deltaTime;
        rectComponent.Rotate(0f, 0f, Multiplier);

    }
}
