// Stand-in for the game's own classes, which host the library and are not rebuilt: only the
// members that the project calls, enough for its code to run.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class NPC : MonoBehaviour
{
    public void Despawn()
    {
        Singleton<BaseGameManager>.Instance.Ec.Npcs.Remove(this);
        Destroy(gameObject);
    }
}

public class Looker : MonoBehaviour { }

public class PlayerManager : MonoBehaviour { }

public class SubtitleController : MonoBehaviour
{
    public Transform soundTran;
}

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    /// <summary>
    /// The last one added.
    /// </summary>
    public static T Instance { get; set; }

    public Singleton()
    {
        Instance = (T) this;
    }
}

public class CoreGameManager : Singleton<CoreGameManager>
{
    /// <summary>
    /// Added by the host.
    /// </summary>
    public readonly List<PlayerManager> Players = new List<PlayerManager>();

    public PlayerManager GetPlayer(int index) => index < Players.Count ? Players[index] : null;
}

public class BaseGameManager : Singleton<BaseGameManager>
{
    public EnvironmentController Ec { get; set; }
}

public class EnvironmentController : MonoBehaviour
{
    public readonly List<NPC> Npcs = new List<NPC>();

    /// <summary>
    /// Places an active copy of the NPC in the middle of the cell.
    /// </summary>
    public void SpawnNPC(NPC npc, IntVector2 position)
    {
        var copy = Object.Instantiate(npc);
        copy.transform.position = new Vector3(position.x * IntVector2.CellSize + IntVector2.CellSize / 2, 0,
            position.z * IntVector2.CellSize + IntVector2.CellSize / 2);
        copy.gameObject.SetActive(true);
        Npcs.Add(copy);
    }
}

public struct IntVector2
{
    public const float CellSize = 10f;
    public int x, z;

    public IntVector2(int x, int z)
    {
        this.x = x;
        this.z = z;
    }

    public static IntVector2 GetGridPosition(Vector3 position) =>
        new IntVector2((int) Math.Floor(position.x / CellSize), (int) Math.Floor(position.z / CellSize));
}
