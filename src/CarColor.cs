/*
 * At start, tints the renderer material at indexMaterial with carColor.
 */
using UnityEngine;

public class CarColor : MonoBehaviour
{
    public int indexMaterial;
    public Color carColor = new Color(1f, 1f, 1f, 1f);

    void Start()
    {
        GetComponent<Renderer>().materials[indexMaterial].color = carColor;
    }
}
