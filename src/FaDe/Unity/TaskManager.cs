using System.Collections;
using UnityEngine;

namespace FaDe.Unity;

/// <summary>
/// Runs coroutines on a GameObject of its own, created on first use.
/// </summary>
public class TaskManager : MonoBehaviour
{
    private static TaskManager _instance;

    private static TaskManager Instance =>
        _instance ? _instance : _instance = new GameObject(nameof(TaskManager)).AddComponent<TaskManager>();

    public class SimpleTask
    {
        private readonly IEnumerator _routine;

        public SimpleTask(IEnumerator routine)
        {
            _routine = routine;
        }

        public void Start()
        {
            Instance.StartCoroutine(_routine);
        }
    }
}
