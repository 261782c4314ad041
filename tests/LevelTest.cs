using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each test plays a freshly built level, driven by lines as the example reads them.
/// </summary>
public abstract class LevelTest
{
    protected LevelTest()
    {
        Level.Build();
        Play("mouse=700,300");
    }

    protected static void Play(string line) => Level.Run(Program.Hold(line));

    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");

    protected static PlayerData PlayerData => Player.GetComponent<PlayerHealth>().data;

    protected static T Find<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    protected static Text Ammo => Find<Text>("/HUD/Ammo");

    protected static int Count(string name) => UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Count(s => s.name == name);

    protected static void SwitchGuns(int times)
    {
        for (int i = 0; i < times; i++)
        {
            Play("SwitchGun");
            Play("");
        }
    }

    /// <summary>
    /// Puts the mouse on a world point; the camera stays at the origin.
    /// </summary>
    protected static void AimAt(Vector2 point) => Play($"mouse={(int)(400 + point.x * 60)},{(int)(300 + point.y * 60)}");

    /// <summary>
    /// What the speakers played during the action, a line each.
    /// </summary>
    protected static string Heard(Action action)
    {
        TextWriter standard = Console.Out;
        var heard = new StringWriter();
        Console.SetOut(heard);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(standard);
        }
        return heard.ToString();
    }
}
