// Hosts the example level: one frame of 0.02 s for each line of standard input, naming the keys and
// mouse buttons held (KeyCode names) and the mouse move (mx=5 my=-2). Prints the player after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Host.Register(0, Level.Build);
Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
Directory.CreateDirectory(Application.dataPath);
Host.Load(0);

string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    float mouseX = 0, mouseY = 0;
    var held = new List<KeyCode>();
    foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        if (word.StartsWith("mx=") || word.StartsWith("my="))
        {
            float value = float.Parse(word.Substring(3), CultureInfo.InvariantCulture);
            if (word[1] == 'x')
            {
                mouseX = value;
            }
            else
            {
                mouseY = value;
            }
        }
        else
        {
            held.Add(Enum.Parse<KeyCode>(word));
        }
    }
    Host.Step(.02f, mouseX, mouseY, held.ToArray());

    var player = UnityEngine.Object.FindObjectOfType<PlayerManager>();
    int alive = UnityEngine.Object.FindObjectsOfType<EnemyManager>().Count(e => e.GetHp() > 0);
    int shots = UnityEngine.Object.FindObjectsOfType<LineRendererShot>().Length;
    Console.WriteLine(player == null ? $"no player, enemies {alive}" : FormattableString.Invariant(
        $"hp {player.hp:0} stamina {player.stamina:0} score {player.currentScore:0} rank '{player.Get<Text>("noteText").text}' enemies {alive} shots {shots} position {player.transform.position}"));
}
