// The example plays the engine's part: it loads the scene, takes the player's commands from standard
// input, one a line, runs a frame after each and prints the state; at the end it saves, as on quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Fixes the culture so that float.Parse reads "0.5" and the printed numbers use a dot on any
// machine.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
GameScene scene = new GameScene();
Print(scene);
string line;
while ((line = Console.ReadLine()) != null)
{
    // Three empty words are appended so that word[1] to word[3] always exist: "height 0.5" has
    // word[2] empty and so moves the player, while a missing number reaches int.Parse or
    // float.Parse as "" and throws FormatException.
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").Append("").Append("").ToArray();
    // An unknown animal name gives null here, which makes the guarded height and water cases fall
    // through to default.
    GameObject probe = scene.probes.GetValueOrDefault(word[2] == "" ? "player" : word[2]);
    try
    {
        switch (word[0])
        {
            case "coins": scene.gm.playerInfo.xpCurrency = int.Parse(word[1]); break;
            case "level": scene.gm.playerInfo.PLEVEL = int.Parse(word[1]); break;
            case "upgrade": scene.upgrades.UpgradeButton(word[1]); break;
            // SetActive sends OnEnable only on a change from inactive to active, so the panel is
            // switched off first to reopen it even when it is already shown.
            case "panel": scene.panel.SetActive(false); scene.panel.SetActive(true); break;
            case "skin": scene.slots[int.Parse(word[1])].buyTexture(); break;
            case "color":
                scene.colorImage.color = scene.picker.color = new Color(float.Parse(word[1]), float.Parse(word[2]), float.Parse(word[3]));
                scene.slots[0].buyColor();
                break;
            case "reset": scene.slots[0].resetColor(); break;
            case "height" when probe != null:
                Vector3 at = probe.transform.parent.position;
                probe.transform.parent.position = new Vector3(at.x, float.Parse(word[1]), at.z);
                break;
            // The event word becomes the message name, so "stay" calls OnTriggerStay on the
            // probe's scripts with the water's collider.
            case "water" when probe != null && word[1] is "enter" or "stay" or "exit":
                probe.SendMessage("OnTrigger" + char.ToUpper(word[1][0]) + word[1][1..], scene.water.GetComponent<BoxCollider>());
                break;
            default: throw new FormatException();
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        // A skin slot out of range throws IndexOutOfRangeException and lands here too; continue
        // skips the frame and the print, so a rejected command runs no frame.
        Console.WriteLine("unknown command: " + line);
        continue;
    }
    SceneManager.RunFrame();
    Print(scene);
}
// The prefs are written only once standard input ends.
PlayerPrefs.Save();

static void Print(GameScene s)
{
    UpgradeManager u = s.upgrades;
    PlayerController p = s.player;
    Console.WriteLine($"balance {s.gm.playerInfo.xpCurrency}, player level {s.gm.playerInfo.PLEVEL}; levels hp {u.healthLvl} wt {u.waterLvl} ag {u.agilityLvl} fd {u.foodLvl}");
    Console.WriteLine($"  max health {p.healthMax} water {p.rageMax} agility {p.energyMax} food {p.oxygenMax}; current health {p.healthCurrent} agility {p.energyCurrent} food {p.oxygenCurrent}; dmg x{p.dmg_multiplier}");
    Console.WriteLine($"  prices {u.healthCountText.text} {u.waterCountText.text} {u.agilityCountText.text} {u.foodCountText.text}; bars {u.barHealthUpgrade.fillAmount} {u.barWaterUpgrade.fillAmount} {u.barAgilityUpgrade.fillAmount} {u.barFoodUpgrade.fillAmount}");
    Console.WriteLine("  shown: " + string.Join(" ", s.buttons.Where(b => b.activeSelf).Select(b => b.name)));
    Console.WriteLine($"  material {s.material.mainTexture?.name ?? "none"} {s.material.color}; picker {s.colorImage.color}; skins {p.currentSkin} colours {p.currentColor}");
    foreach (var (name, probe) in s.probes)
    {
        Rigidbody body = probe.transform.parent.GetComponent<Rigidbody>();
        // The player's animal has neither BotController nor allyScript, so its factor comes from
        // PlayerController.
        float factor = probe.transform.parent.GetComponent<BotController>()?.speedFactor ?? probe.transform.parent.GetComponent<allyScript>()?.speedFactor ?? p.speedFactor;
        Console.WriteLine($"  {name}: speed x{factor}, height {probe.transform.position.y}, vertical speed {body.velocity.y:0.###}, surface {probe.GetComponent<WaterExtrusion>().yPos}");
    }
}
