/*
 * Turns vSync off first, because a nonzero vSyncCount makes Unity ignore targetFrameRate.
 */
using UnityEngine;

public class SetTargetFrameRate : MonoBehaviour
{
    public int targetFrameRate = 30;
    // Use this for initialization
    void Start()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = targetFrameRate;
    }
}
