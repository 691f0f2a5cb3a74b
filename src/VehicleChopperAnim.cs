/*
 * Animates a helicopter model every physics step. It tilts the body toward pitch and roll targets
 * set from outside, spins the main and tail rotors, and swaps in the fake propeller objects once
 * the engine has finished starting. Other code drives it through the _Set methods, which only
 * store values. FixedUpdate then reads those values each step, together with the flying flag and
 * the engine state on VehicleChopper.Instance. The fake propeller objects start hidden.
 */
using UnityEngine;


public class VehicleChopperAnim : MonoBehaviour
{
    [Header("Config.")]
    [SerializeField] bool flying;
    private string debugTitle = "VehicleChopperAnim: ";

    public Transform chopperParentTransform;
    public Transform upRotorEngine;
    public Transform backRotorEngine;

    [SerializeField] float maxNoseAngle = 30f;
    [SerializeField] float noseValue;

    [SerializeField] float maxGearSideAngle = 30f;
    [SerializeField] float gearSideValue;


    [SerializeField] float rotorSpeedIdle = 130;
    [SerializeField] float rotorSpeedFast = 240;
    [SerializeField] float rotationPower;

    [SerializeField] GameObject[] fakePropellers;




    private void Awake()
    {

    }

    
    private void Start()
    {
        _SetFakePropellers(false);
    }

    private void FixedUpdate()
    {
        _Handle_Animations();
    }

    public void _Handle_Animations()
    {
        if (flying)
        {
            // While flying, the target pitch is maxNoseAngle * noseValue and the target roll is
            // maxGearSideAngle * -gearSideValue. So noseValue 0.5 gives 15 degrees of pitch, and
            // gearSideValue 1 gives -30 degrees of roll. Lerp covers only a small fraction of the
            // gap each step (0.5 * 0.02 = 1% at a 0.02 s step), which makes the slow ease. On the
            // ground the body levels out twice as fast.
            Quaternion newRotation = Quaternion.Euler(new Vector3(maxNoseAngle * noseValue, 0, maxGearSideAngle * -gearSideValue));
            chopperParentTransform.localRotation = Quaternion.Lerp(chopperParentTransform.localRotation, newRotation, 0.5f * Time.deltaTime);
        }
        else
        {
            Quaternion newRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            chopperParentTransform.localRotation = Quaternion.Lerp(chopperParentTransform.localRotation, newRotation, 1 * Time.deltaTime);
        }



        //faz as helices rodarem
        if (!flying)
        {
            // While the engine is still starting, each step turns the rotors by rotationPower *
            // speed * 100 * Time.deltaTime degrees, for example 1 * 130 * 100 * 0.02 = 260
            // degrees. After that, each step turns them by a fixed rotationPower * speed degrees,
            // not scaled by time. Only the first fake propeller is checked as the state of the
            // whole set, so the array needs at least one entry.
            if (VehicleChopper.Instance.currentEngineStartingTimer > 0)
            {
                upRotorEngine.Rotate(0, rotationPower * (rotorSpeedIdle*100) * Time.deltaTime, 0, Space.Self);
                backRotorEngine.Rotate(0, rotationPower * (rotorSpeedIdle*100) * Time.deltaTime, 0, Space.Self);

                if (fakePropellers[0].activeSelf)
                {
                    _SetFakePropellers(false);
                }
            }
            else
            {
                upRotorEngine.Rotate(0, rotationPower * rotorSpeedIdle, 0, Space.Self);
                backRotorEngine.Rotate(0, rotationPower * rotorSpeedIdle, 0, Space.Self);

                // The fake propellers appear only after starting has finished and the engine
                // reports on. They are hidden again whenever the starting timer is above zero.
                if (VehicleChopper.Instance.engineON && !fakePropellers[0].activeSelf)
                {
                    _SetFakePropellers(true);
                }
            }
        }
        else
        {
            if (VehicleChopper.Instance.currentEngineStartingTimer > 0)
            {
                upRotorEngine.Rotate(0, rotationPower * (rotorSpeedFast * 100) * Time.deltaTime, 0, Space.Self);
                backRotorEngine.Rotate(0, rotationPower * (rotorSpeedFast * 100) * Time.deltaTime, 0, Space.Self);

                if (fakePropellers[0].activeSelf)
                {
                    _SetFakePropellers(false);
                }
            }
            else
            {
                upRotorEngine.Rotate(0, rotationPower * rotorSpeedFast, 0, Space.Self);
                backRotorEngine.Rotate(0, rotationPower * rotorSpeedFast, 0, Space.Self);

                if (VehicleChopper.Instance.engineON && !fakePropellers[0].activeSelf)
                {
                    _SetFakePropellers(true);
                }
            }
        }
    }

    public void _SetFlying(bool value)
    {
        flying = value;

        // Landing hides the fake propellers at once. If the engine is still on and starting is
        // over, the next non-flying step shows them again.
        if(!flying)
        {
            _SetFakePropellers(false);
        }
    }

    public void _SetNose(float direction)
    {
        noseValue = direction;
    }

    public void _SetGearSides(float direction)
    {
        gearSideValue = direction;
    }

    public void _SetEnginePowerRotation(float power)
    {
        rotationPower = power;
    }

    public void _SetFakePropellers(bool value)
    {
        for (int i = 0; i < fakePropellers.Length; i++)
        {
            fakePropellers[i].SetActive(value);
        }
        
    }




}
