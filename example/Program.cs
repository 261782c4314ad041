using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the level from typed lines. A line names what is held during its frames: buttons (Fire,
/// Reload, SwitchGun), axes as Name=value, mouse=x,y in screen pixels and frames=N (1 when absent).
/// After each line it prints what the screen shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Level.Run(Hold(line));
            Show();
        }
    }

    /// <summary>
    /// Holds what the line names from the next frame on, and gives its number of frames.
    /// </summary>
    public static int Hold(string line)
    {
        var buttons = new List<string>();
        var axes = new Dictionary<string, float>();
        int frames = 1;
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = word.Split('=');
            if (pair.Length == 1)
            {
                buttons.Add(word);
            }
            else if (pair[0] == "frames")
            {
                frames = int.Parse(pair[1]);
            }
            else if (pair[0] == "mouse")
            {
                string[] xy = pair[1].Split(',');
                Input.mousePosition = new Vector3(Number(xy[0]), Number(xy[1]), 0);
            }
            else
            {
                axes[pair[0]] = Number(pair[1]);
            }
        }
        Input.Hold(buttons, axes);
        return frames;
    }

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    private static void Show()
    {
        Console.WriteLine($"== {Time.time:0.00} s, scene {SceneManager.GetActiveScene().name}");
        GameObject hud = GameObject.Find("HUD");
        if (hud != null)
        {
            Text ammo = hud.transform.Find("Ammo").GetComponent<Text>();
            Sprite weapon = hud.transform.Find("WeaponImage").GetComponent<Image>().sprite;
            float bar = hud.transform.Find("HealthBar").localPosition.x;
            Console.WriteLine($"HUD: ammo \"{ammo.text}\" {ammo.color}, weapon {weapon?.name}, health bar x {bar:0.0}");
            GameObject interact = GameObject.Find("/HUD/Interact");
            if (interact != null)
            {
                Console.WriteLine($"HUD: \"{interact.GetComponent<Text>().text}\"");
            }
        }
        Image fade = GameObject.FindGameObjectWithTag("FadeToBlack")?.GetComponent<Image>();
        if (fade != null && fade.enabled)
        {
            Console.WriteLine($"fade to black, alpha {fade.alpha:0.00}");
        }
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            Console.WriteLine($"Player {(Vector2)player.transform.position}, health {player.GetComponent<PlayerHealth>().data.currentHealth}");
        }
        foreach (SpriteRenderer shown in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
        {
            if (shown.gameObject == player)
            {
                continue;
            }
            string seen = $"{shown.name} {(Vector2)shown.transform.position}";
            Enemy enemy = shown.GetComponent<Enemy>();
            if (enemy != null)
            {
                seen += $", health {enemy.CurrentHealth}, {enemy.State}, material {shown.material.name}";
            }
            if (shown.flipY)
            {
                seen += ", flipped";
            }
            if (shown.color.a == 0)
            {
                seen += ", transparent";
            }
            Console.WriteLine(seen);
        }
    }
}
