using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The scene, the saved values and the store are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene at time 0, with no saved values, a fixed seed, this machine's
/// platform and a store that answers unpaid.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Application.platform = RuntimePlatform.LinuxPlayer;
        UnityPurchasing.answerPaidForTests = false;
    }

    protected static T Make<T>(string name, float x = 0, float y = 0) where T : Component
    {
        GameObject go = new GameObject(name, typeof(T));
        go.transform.position = new Vector3(x, y);
        return go.GetComponent<T>();
    }

    protected static GameObject Prefab(string name, string tag = "Untagged")
    {
        return Engine.Prefab(new GameObject(name) { tag = tag });
    }

    /// <summary>What the scripts log while act runs.</summary>
    protected static string Log(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
