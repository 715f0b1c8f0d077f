using System.Linq;
using FaDe.Common.Utils;
using UnityEngine;

namespace ModMenuAPI.Internal;

internal class Internals
{
    private static NPC[] _characters = null;
    internal static NPC[] Characters
    {
        get
        {
            // Caches the search result once it is non-empty. While nothing is found, every access
            // searches again.
            if (_characters == null || _characters.Length < 1)
                return _characters =
                    Resources.FindObjectsOfTypeAll<NPC>().Reverse()
                        .Where(x => !x.name.Contains("Classic") && !x.name.Contains("GLITCH"))
                        .DistinctBy(x => x.GetType())
                        .ToArray();

            return _characters;
        }
    }

    /// <summary>
    /// Distance passed to WaitForDistance before a spawned character is reactivated.
    /// </summary>
    internal static float CharacterActivationDistance { get; set; } = 20f;
}
