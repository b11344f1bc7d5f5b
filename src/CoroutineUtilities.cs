/*
 * Provides a coroutine that waits for a delay in real time, so it still ends while Time.timeScale
 * is zero.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtilities
{
 
 
    public static IEnumerator WaitForRealTime(float delay)
    {
        while(true)
        {
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            break;
        }
    }
}
