using System.Collections;
using UnityEngine;

namespace FaDe.Unity;

public static class OtherUtils
{
    /// <summary>
    /// Waits a frame at a time while both transforms exist and are closer than the distance.
    /// </summary>
    public static IEnumerator WaitForDistance(Transform first, Transform second, float distance)
    {
        while (first && second && Vector3.Distance(first.position, second.position) < distance)
            yield return null;
    }
}
