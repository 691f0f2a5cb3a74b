/*
 * Spins the attached UI element continuously about z at rotateSpeed degrees per second in the
 * negative direction, opposite to rotatetotate.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleLoading : MonoBehaviour
{
    RectTransform rectComponent;
    Image imageComp;
    public float rotateSpeed = 200f;

    // Use this for initialization
    void Start()
    {
        rectComponent = GetComponent<RectTransform>();
        imageComp = rectComponent.GetComponent<Image>();

    }

    // Update is called once per frame
    void Update()
    {

        rectComponent.Rotate(0f, 0f, -(rotateSpeed * Time.deltaTime));

    }
}
