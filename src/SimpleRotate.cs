/*
 * Turns the element in discrete steps of 72 degrees, five positions per full turn, instead of
 * rotating smoothly.
 */
using UnityEngine;
using UnityEngine.UI;

public class simplerotate : MonoBehaviour {
	RectTransform rectComponent;
	Image imageComp;
	public float rotateSpeed = 200f;

    private float currentvalue = 0;

    // Use this for initialization
    void Start () {
		rectComponent = GetComponent<RectTransform>();
		imageComp = rectComponent.GetComponent<Image>();

	}
	
	// Update is called once per frame
	void Update () {

        
        currentvalue = currentvalue + Time.deltaTime * rotateSpeed;
        // The integer part of the accumulated value picks the step: with rotateSpeed 5, the value
        // reaches 3 after 0.6 s, giving -216 degrees.
        rectComponent.transform.rotation = Quaternion.Euler(0, 0, -360f / 5f * (int)currentvalue);
    }
}
