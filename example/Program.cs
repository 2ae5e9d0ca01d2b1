using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: builds the scene named on the command line (Level1 if none) and plays it from standard
// input at 60 frames a second. Each line holds axis values (Horizontal=1, held until changed), buttons
// or keys pressed once (Jump, Attack, Dodge, ThrowAttack, P, Alpha1), animation events sent to an
// object (Sam.EnableHitBox1) and a number of frames to run (1 if none); after it one line of state.
Level.Load(args.Length > 0 ? args[0] : "Level1");
Engine.Step(1f / 60);
string line;
while ((line = Console.ReadLine()) != null)
{
    int frames = 1;
    foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        string[] parts = word.Split('=', '.');
        if (int.TryParse(word, out int count))
            frames = count;
        else if (word.Contains('='))
            Input.SetAxis(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture));
        else if (word.Contains('.'))
        {
            var target = GameObject.Find(parts[0]);
            try
            {
                target.SendMessage(parts[1]);
            }
            catch (Exception e)
            {
                // As the engine does, an error in a script is reported and the game goes on.
                Console.Error.WriteLine(target ? $"{word}: {e.Message}" : $"No object named {parts[0]}");
            }
        }
        else if (Enum.TryParse(word, out KeyCode key))
            Input.PressKey(key);
        else
            Input.PressButton(word);
    }
    for (int i = 0; i < frames; i++)
        Engine.Step(1f / 60);

    var state = FormattableString.Invariant($"t={Time.time:0.00} scene={SceneManager.GetActiveScene().name}");
    var sam = GameObject.Find("Sam");
    if (sam)
    {
        var p = sam.transform.position;
        var lm = UnityEngine.Object.FindObjectOfType<LevelManager>();
        state += FormattableString.Invariant(
            $" x={p.x:0.00} y={p.y:0.00} facing={sam.transform.localScale.x} hp={GameObject.FindGameObjectWithTag("hpBar").transform.localScale.x:0.00} stamina={StaminaBar.currentStamina:0} score={lm.score} state={sam.GetComponent<Animator>().GetInteger("State")}");
    }
    Console.WriteLine(state);
}
