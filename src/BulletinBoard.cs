/*
 * Shows or hides the whole board object through Enable.
 */
using UnityEngine;

public class BulletinBoard : MonoBehaviour
{
    public void Enable(bool enable)
    {
        gameObject.SetActive(enable);
    }
}
