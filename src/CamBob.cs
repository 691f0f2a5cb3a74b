/*
 * Bobs this object's local height while the game is playable. A sine phase advances while movement
 * input is held, and its value, scaled by bobbingAmount, frame time and input strength, is added
 * to midpoint. Most early exits snap the object back to (0, midpoint, 0).
 */
using UnityEngine;

public class CamBob : MonoBehaviour
{
    public bool _forceNonUse = true, _forceStop;

    [SerializeField]
    private float bobbingSpeed = 0.18f, bobbingAmount = 0.2f, midpoint = 2f;
    float timer, bobMath, inputHorizontal, inputVertical;

    void Update()
    {
        if (SceneGame.Instance._gameState == GameState.canPlay)
        {
            Handle_CamBob();
        }
    }
    void Handle_CamBob()
    {
        // _forceNonUse starts true, so nothing bobs until it is cleared; this gate and the
        // test-move gate leave the position untouched.
        if (_forceNonUse)
        {
            return;
        }

        if(CameraFX.Instance._testMove)
        {
            return;
        }

        if (_forceStop)
        {
            _ResetValue();
            return;
        }

        if (PlayerHUD.Instance._pausedMsgON || CheatSystem.instance._cheatMode)
        {
            _ResetValue();
            return;
        }


        if (!CameraManager.Instance._fpsMode || PlayerController.Instance._playerAction != _CharacterAction.onFoot)
        {
            _ResetValue();
            return;
        }


        bobMath = 0;
        inputHorizontal = InputManager.Instance._inputHorizontal;
        inputVertical = InputManager.Instance._inputVertical;

        if (Mathf.Abs(inputHorizontal) == 0 && Mathf.Abs(inputVertical) == 0)
        {
            timer = 0;
        }
        else
        {
            // The sine is read before timer advances, so the first moving frame gives sin(0) = 0
            // and the object sits at midpoint.
            bobMath = Mathf.Sin(timer);

            if (PlayerController.Instance._running)
            {
                // The phase step is per frame, not per second, and doubles while running.
                timer = timer + bobbingSpeed * 2;
            }
            else
            {
                timer = timer + bobbingSpeed;
            }

            if (timer > Mathf.PI * 2)
            {
                timer = timer - (Mathf.PI * 2);
            }
        }
        if (bobMath != 0)
        {
            // With bobbingAmount 0.2, a sine of 1 and deltaTime 0.02, the offset is 0.004, so y
            // becomes 2.004.
            float calSpeed = (bobMath * bobbingAmount) * Time.deltaTime;

            calSpeed = Mathf.Clamp(Mathf.Abs(inputHorizontal) + Mathf.Abs(inputVertical), 0, 1) * calSpeed;

            Vector3 finalSum = new Vector3(0, midpoint + calSpeed, 0);

            transform.localPosition = finalSum;
        }
        else
        {

            Vector3 finalSum = new Vector3(0, midpoint, 0);

            transform.localPosition = finalSum;
        }
    }

    void _ResetValue()
    {
        Vector3 origPos = new Vector3(0, midpoint, 0);
        if (transform.localPosition != origPos)
        {
            transform.localPosition = origPos;
        }
    }
}
