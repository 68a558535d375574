// The example's engine loop: loads the build's first scene and runs frames of 1/60 s from typed lines.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main() => Run(Console.In, Console.Out);

    /// <summary>
    /// Each line: KeyCode names held for one frame, "click NAME", "wait N" frames, or nothing for one frame.
    /// After each line, the scene in play and where each player is.
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Run(1);
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.FirstOrDefault() == "wait")
            {
                Engine.Run(int.Parse(words[1]));
            }
            else if (words.FirstOrDefault() == "click")
            {
                GameObject target = GameObject.Find(line.Substring(6).Trim());
                target?.GetComponent<Button>()?.OnPointerClick(null);
                target?.GetComponent<Toggle>()?.OnPointerClick(null);
                Engine.Run(1);
            }
            else
            {
                Engine.Run(1, words.Select(w => Enum.Parse<KeyCode>(w, true)).ToArray());
            }
            string players = string.Join(" ", GameObject.FindGameObjectsWithTag("Player").Select(p => p.name + " " + (Vector2)p.transform.position));
            output.WriteLine("[" + MusicManager.GetActiveSceneNotStatistics().name + "] " + players);
        }
        PlayerPrefs.Save();
    }
}
