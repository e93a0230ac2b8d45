using System;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a small scene from the real scripts on the stand-in engine and runs frames.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const int Ground = 8, Shootable = 9;

    protected SceneTest()
    {
        Host.Reset();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Assert.Empty(Host.Exceptions);
    }

    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 60f) Host.RunFrame();
    }

    protected static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>A solid box on the ground layer; its top is at y when it is a floor.</summary>
    protected static GameObject Block(string name, float x, float y, float width, float height, string tag = "Plattform")
    {
        GameObject go = Make(name, x, y);
        go.tag = tag;
        go.layer = Ground;
        Add<BoxCollider>(go, b => b.size = new Vector3(width, height, 4));
        return go;
    }

    /// <summary>A shootable enemy: tag Enemy, layer 9, a box and its health.</summary>
    protected static GameObject Target(string name, float x, float health = 1f, float y = 1)
    {
        GameObject enemy = Make(name, x, y);
        enemy.tag = "Enemy";
        enemy.layer = Shootable;
        Add<BoxCollider>(enemy);
        Add<Animator>(enemy);
        Add<HealthScript>(enemy, h => h.healthPoints = health);
        return enemy;
    }

    protected static T Text<T>(string name) where T : TMP_Text
    {
        GameObject go = Make(name);
        Add<Animator>(go);
        return Add<T>(go);
    }

    /// <summary>The player as the arena holds it, standing on a floor whose top is at y 0.</summary>
    protected static GameObject Player(float x = 0)
    {
        Block("Floor", 0, -0.5f, 60, 1);
        Add<ScreenShaker>(Make("Main Camera")).tag = "ScreenShaker";
        GameObject player = Make("Player", x, 1);
        player.tag = "Player";
        Add<CharacterController>(player);
        Add<Animator>(player);
        Add<AudioSource>(player);
        Add<ImpactReceiver>(player);
        Add<PlayerDeathScript>(player);
        Add<PlayerMovementScript>(player, m => { m.runSpeed = 6; m.slowingSpeed = 2; m.jumpSpeed = 15; m.gravity = 60; });
        return player;
    }
}
