using UnityEngine;

public class Hideobjects : MonoBehaviour
{
    public GameObject spawnpoint;
    private float hideTimer;
    public bool hideme;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    if(spawnpoint == null) {spawnpoint = transform.GetChild(0).gameObject; return;}
        //hide game object
        if(hideme)
            {
            hideTimer = 1;
            spawnpoint.active = true;
            }
            else hideTimer -= Time.deltaTime;

            if(hideTimer<0)
            {
            spawnpoint.active = false;
            hideTimer = 0;
            }
    }
}
