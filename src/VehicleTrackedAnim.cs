/*
 * Each frame sets the Animator's playback rate from the tracked vehicle's speed and writes a
 * direction into its "speed" parameter.
 */
using UnityEngine;

public class VehicleTrackedAnim : MonoBehaviour {
    public VehicleTracked vehicleTracked;
    Animator anim;

    public float Speed;

    private void Awake() {
        anim = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        _Handle_Animations();
    }


    public void _Handle_Animations() {

        float _speed = 1;

        if (vehicleTracked.animationcurrentSpeed < 0 || vehicleTracked.goingReverse) {
            _speed = -1;
        }

        if (Speed != 0) {
            _speed = Speed;
        }

        // The rate is currentSpeed × 0.05, clamped to 0–1: 10 gives 0.5, 20 or more gives 1, and
        // any negative speed gives 0.
        anim.speed = Mathf.Clamp(vehicleTracked.currentSpeed * 0.05f, 0, 1);
        anim.SetFloat("speed", _speed);


    }

    //Debug-----------------------------
    string debugTitle = "VehicleTrackedAnim: ";

}
