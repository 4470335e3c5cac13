using UnityEngine;

/// <summary>
/// One wheel of numbers (the outer, middle or inner wheel: wheelIndex 1, 2 or 3). startRotation
/// spins it a few turns and stops it with the given number under the pointer at the top, the outer
/// wheel first and the inner one last; startRotationImmediate turns it there at once. The numbers
/// 0..sectors-1 go round the wheel clockwise.
/// </summary>
public class SpinWheelnew : MonoBehaviour
{
    /// <summary>
    /// The digit the game drew for this wheel, set before it spins.
    /// </summary>
    public int drawnDigit;
    public int sectors = 10;

    private float angle;
    private float startAngle, endAngle;
    private float spinTime, spinElapsed;
    private bool spinning;

    public void startRotation(string value, int wheelIndex)
    {
        startAngle = angle % 360f;
        // Whole turns first, a second more for each wheel further in.
        endAngle = NumberAngle(value) + 360f * (3 + wheelIndex);
        spinTime = 4f + wheelIndex;
        spinElapsed = 0f;
        spinning = true;
    }

    public void startRotationImmediate(string value, int wheelIndex)
    {
        spinning = false;
        SetAngle(NumberAngle(value));
    }

    void Update()
    {
        if (spinning)
        {
            spinElapsed += Time.deltaTime;
            float t = Mathf.Clamp01(spinElapsed / spinTime);
            // Slows down towards the end.
            float eased = 1f - (1f - t) * (1f - t) * (1f - t);
            SetAngle(startAngle + (endAngle - startAngle) * eased);
            if (t >= 1f)
            {
                spinning = false;
            }
        }
    }

    float NumberAngle(string value)
    {
        return System.Convert.ToInt32(value) * 360f / sectors;
    }

    void SetAngle(float a)
    {
        angle = a;
        transform.localEulerAngles = new Vector3(0f, 0f, angle);
    }
}
