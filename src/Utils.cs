using UnityEngine;

/// <summary>
/// Small helpers for the game's scripts.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Punch feedback on a clicked 3D menu button: its scale swells and comes back to the size it had.
    /// Runs on unscaled time, so it also plays in the pause menu.
    /// </summary>
    public static void Tween_Punch(GameObject obj)
    {
        PunchTween punch = obj.GetComponent<PunchTween>();
        if (punch == null)
        {
            punch = obj.AddComponent<PunchTween>();
        }
        punch._Punch();
    }

    class PunchTween : MonoBehaviour
    {
        const float punchTime = 0.25f;
        const float punchAmount = 0.2f;

        Vector3 startScale;
        float timer = -1;

        public void _Punch()
        {
            // A punch during a punch starts again from the original size
            if (timer < 0)
            {
                startScale = transform.localScale;
            }
            timer = 0;
        }

        void Update()
        {
            if (timer < 0)
            {
                return;
            }
            timer += Time.unscaledDeltaTime;
            if (timer >= punchTime)
            {
                transform.localScale = startScale;
                timer = -1;
                return;
            }
            transform.localScale = startScale * (1 + punchAmount * Mathf.Sin(timer / punchTime * Mathf.PI));
        }
    }
}
