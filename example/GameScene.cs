// The scene as the editor would hold it: it makes the objects, joins the scripts' fields and loads
// them with the stand-in, Init first, then runs the first frame. The example and the tests start here.
using System.Collections.Generic;
using System.Reflection;
using uCPf;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameScene
{
    readonly List<GameObject> objects = new List<GameObject>();
    // The buttons, icons and coins that the scripts show and hide.
    public readonly List<GameObject> buttons = new List<GameObject>();
    // Each animal's child that holds its BoxCollider and WaterExtrusion, by "player", "bot" or "ally".
    public readonly Dictionary<string, GameObject> probes = new Dictionary<string, GameObject>();
    public readonly GameManager gm;
    public readonly UpgradeManager upgrades;
    public readonly PlayerController player;
    public readonly GameObject panel, water;
    public readonly Material material = new Material { name = "horse" };
    public readonly Texture[] textures = { new Texture { name = "skin0" }, new Texture { name = "skin1" } };
    public readonly viewBuy[] slots = new viewBuy[2];
    public readonly Image colorImage;
    public readonly ColorPicker picker;

    public GameScene()
    {
        Add("Init").AddComponent<Init>().prefs = new[] { Prefab<GBNHZshow>("ad"), Prefab<LANRIDORFlurry>("analytics") };

        GameObject manager = Add("GameManager");
        gm = manager.AddComponent<GameManager>();
        upgrades = manager.AddComponent<UpgradeManager>();
        player = manager.AddComponent<PlayerController>();
        // As the editor wires them: each UI field gets an object of its name; only the close buttons start shown.
        foreach (FieldInfo field in typeof(UpgradeManager).GetFields())
        {
            if (field.FieldType == typeof(GameObject)) { field.SetValue(upgrades, Button(field.Name, field.Name.EndsWith("Close"))); }
            if (field.FieldType == typeof(Image)) { field.SetValue(upgrades, Ui<Image>(field.Name)); }
            if (field.FieldType == typeof(Text)) { field.SetValue(upgrades, Ui<Text>(field.Name)); }
        }
        upgrades.SkillsCostTexts = new[] { Button("costText1"), Button("costText2"), Button("costText3") };
        upgrades.SkillsCostIcons = new[] { Button("costIcon1"), Button("costIcon2"), Button("costIcon3") };
        upgrades.SkillsReleaseIcons = new[] { Button("ownedIcon1", false), Button("ownedIcon2", false), Button("ownedIcon3", false) };

        panel = Button("upgradePanel", false);
        panel.AddComponent<UpgradeLauncherOnEnable>();
        foreach (string code in new[] { "hp", "wt", "ag", "fd" }) { Button(code + "ButtonUpgrade", true, panel); }

        GameObject horse = Animal("player", 0);
        Renderer renderer = horse.AddComponent<Renderer>();
        renderer.sharedMaterial = material;
        horse.AddComponent<CustomizeController>().skinChangeRenderers = new[] { renderer };
        player.player = horse;
        Animal("bot", 10).AddComponent<BotController>();
        Animal("ally", 20).AddComponent<allyScript>();

        // The water's surface is at height 1.
        water = Add("water");
        water.tag = "water";
        water.layer = 4;
        water.transform.position = new Vector3(0, -4, 0);
        water.AddComponent<BoxCollider>().size = new Vector3(100, 10, 100);

        colorImage = Ui<Image>("colorImage");
        picker = Add("colorPicker").AddComponent<ColorPicker>();
        for (int id = 0; id < slots.Length; id++)
        {
            viewBuy slot = slots[id] = Add("skin" + id).AddComponent<viewBuy>();
            slot.id = id;
            slot.textureArray = textures;
            slot.textureCount = new[] { 100, 200 };
            slot.bought = new bool[slots.Length];
            slot.colorPicker = colorImage;
            slot.colorCount = 50;
            slot.gm = gm;
            slot.cP = picker;
            slot.MyCoin = Button("coin" + id, true, slot.gameObject);
        }

        SceneManager.LoadScene(objects);
        SceneManager.RunFrame();
    }

    GameObject Add(string name, bool active = true, GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        objects.Add(o);
        return o;
    }

    GameObject Button(string name, bool active = true, GameObject parent = null)
    {
        GameObject button = Add(name, active, parent);
        buttons.Add(button);
        return button;
    }

    T Ui<T>(string name) where T : Component, new() => Add(name).AddComponent<T>();

    // A prefab is not in the scene, so its scripts never run.
    static GameObject Prefab<T>(string name) where T : Component, new()
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<T>();
        return prefab;
    }

    GameObject Animal(string name, float x)
    {
        GameObject animal = Add(name);
        animal.transform.position = new Vector3(x, 3, 0);
        animal.AddComponent<Rigidbody>();
        GameObject probe = probes[name] = Add(name + "Probe", true, animal);
        probe.AddComponent<BoxCollider>();
        probe.AddComponent<WaterExtrusion>();
        return animal;
    }
}
