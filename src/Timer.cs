using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ring around the JJ1 countdown. A count higher than the one before starts a new round, and
/// that first count is the full ring: joining with 40 seconds left fills 40/40, a round of 60 then
/// fills 60/60.
/// </summary>
public class Timer : MonoBehaviour
{
    private static Timer timer;
    public static Timer Instance
    {
        get
        {
            if (timer == null)
            {
                timer = FindObjectOfType<Timer>();
            }
            return timer;
        }
    }

    public Image timerImage;

    private int roundTime;
    private int lastTime;

    public void updateImageTimer(int sec)
    {
        if (sec > lastTime)
        {
            roundTime = sec;
        }
        lastTime = sec;

        if (roundTime > 0)
        {
            timerImage.fillAmount = (float)sec / roundTime;
        }
        else
        {
            timerImage.fillAmount = 0f;
        }
    }
}
