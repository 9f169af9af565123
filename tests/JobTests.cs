/*
 * Runs each game job and its rules as xUnit tests on the example's GameScene, calling the scripts'
 * public methods directly and driving frames with SceneManager.RunFrame. PlayerPrefs, the scene's
 * object list and the ad and analytics singletons are static and shared, so parallel runs are off
 * and every test first resets them through Start. Saved values go in before the scene is built,
 * because scripts read them on load.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of JOBS.md, then the rules they rest on, on the example's scene.
public class JobTests
{
    // Starts from empty PlayerPrefs holding only what is given, and a fresh scene.
    static GameScene Start(params (string key, int value)[] saved)
    {
        // DeleteAll empties only the values in memory, so whatever PlayerPrefs.txt held when the
        // class first loaded is discarded too; the file itself is left alone.
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saved) { PlayerPrefs.SetInt(key, value); }
        // Clearing the singletons makes a test see only the instances this scene's Awake sets.
        GBNHZshow.Instance = null;
        LANRIDORFlurry.Instance = null;
        return new GameScene();
    }

    static GameObject Button(GameScene s, string name) => s.buttons.Find(b => b.name == name);

    [Fact]
    public void StartInstantiatesThePrefabsUnderTheirOwnNames()
    {
        Start();
        // The prefabs are not in the loaded scene, and Instantiate names copies with a "(Clone)"
        // suffix, so these finds succeed only when the active copies carry the prefabs' own names.
        Assert.Same(GameObject.Find("ad"), GBNHZshow.Instance.gameObject);
        Assert.Same(GameObject.Find("analytics"), LANRIDORFlurry.Instance.gameObject);
    }

    [Fact]
    public void StatUpgradesChargeRaiseTheirMaxRefillAndSave()
    {
        GameScene s = Start(("xpCurrency", 1000));
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        foreach (var (code, times) in new[] { ("hp", 1), ("wt", 2), ("ag", 3), ("fd", 4) })
        {
            for (int i = 0; i < times; i++) { s.upgrades.UpgradeButton(code); SceneManager.RunFrame(); }
        }
        PlayerController p = s.player;
        // Each level adds 100 to its max, so wt at level 2 gives 300 and fd at level 4 gives 500,
        // and the 1000 coins are spent exactly.
        Assert.Equal((0, 200, 300, 400, 500), (s.gm.playerInfo.xpCurrency, p.healthMax, p.rageMax, p.energyMax, p.oxygenMax));
        Assert.Equal((200, 400, 500), (p.healthCurrent, p.energyCurrent, p.oxygenCurrent));
        Assert.Equal((1, 2, 3, 4, 0), (PlayerPrefs.GetInt("healthLvl"), PlayerPrefs.GetInt("waterLvl"), PlayerPrefs.GetInt("agilityLvl"), PlayerPrefs.GetInt("foodLvl"), PlayerPrefs.GetInt("xpCurrency")));
        Assert.Contains("ad: upgrade", log.ToString());
        Assert.Contains("analytics: Buy upgrade hp=0", log.ToString());
    }

    [Fact]
    public void SkillsFromLevelFiveShowTheirButtonsAndSave()
    {
        GameScene s = Start(("xpCurrency", 11000));
        // Skills need player level 5; at 4 the same click is refused, as the last test checks.
        s.gm.playerInfo.PLEVEL = 5;
        foreach (string code in new[] { "s1", "s2", "s3" }) { s.upgrades.UpgradeButton(code); }
        UpgradeManager u = s.upgrades;
        Assert.Equal(0, s.gm.playerInfo.xpCurrency);
        Assert.All(new[] { u.btnHeal, u.btnGameHeal, u.btnSwipe, u.btnSearch, u.SkillsReleaseIcons[0] }, b => Assert.True(b.activeSelf));
        Assert.False(u.SkillsCostTexts[0].activeSelf);
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("skillHeal"), PlayerPrefs.GetInt("skillSwipe"), PlayerPrefs.GetInt("skillSearch")));
    }

    [Fact]
    public void DamageMultiplierCountsTheSavedSkillAndHorn()
    {
        GameScene s = Start(("xpCurrency", 50), ("Skill_0_lvl", 5), ("horn", 1));
        s.upgrades.UpgradeButton("hp");
        Assert.Equal(3f, s.player.dmg_multiplier);
    }

    [Fact]
    public void UpgradePanelShowsBarsPricesAndHealFromLevelFour()
    {
        GameScene s = Start(("healthLvl", 10), ("waterLvl", 4));
        UpgradeManager u = s.upgrades;
        // The bars read 1 at level 10 and 0.4 at level 4, a tenth per level; a maxed level shows
        // "bought" in place of a price.
        Assert.Equal(("bought", "250", 1f, 0.4f), (u.healthCountText.text, u.waterCountText.text, u.barHealthUpgrade.fillAmount, u.barWaterUpgrade.fillAmount));
        Assert.Equal((false, true), (u.btnHealOpen.activeSelf, u.btnHealClose.activeSelf));
        s.gm.playerInfo.PLEVEL = 4;
        // The heal buttons follow the player level only after a frame runs, not at once.
        SceneManager.RunFrame();
        Assert.Equal((true, false), (u.btnHealOpen.activeSelf, u.btnHealClose.activeSelf));
    }

    [Fact]
    public void MaxedButtonsHideWhenThePanelOpensAndAfterAClick()
    {
        GameScene s = Start(("xpCurrency", 500), ("healthLvl", 9), ("waterLvl", 10));
        // The panel starts inactive, so its OnEnable has not run and the maxed water button is
        // still shown.
        Assert.True(Button(s, "wtButtonUpgrade").activeSelf);
        s.panel.SetActive(true);
        Assert.Equal((true, false), (Button(s, "hpButtonUpgrade").activeSelf, Button(s, "wtButtonUpgrade").activeSelf));
        s.upgrades.UpgradeButton("hp");
        Assert.False(Button(s, "hpButtonUpgrade").activeSelf);
    }

    [Fact]
    public void ANewStartRestoresTheSavedProgress()
    {
        GameScene s = Start(("xpCurrency", 1050));
        s.gm.playerInfo.PLEVEL = 5;
        s.upgrades.UpgradeButton("hp");
        s.upgrades.UpgradeButton("s1");
        // PlayerPrefs are not cleared here, so the new scene reads what the purchases saved.
        s = new GameScene();
        // A zero balance and hp level 1 after the reload show that both purchases were saved.
        Assert.Equal((1, 0), (s.upgrades.healthLvl, s.gm.playerInfo.xpCurrency));
        Assert.True(s.upgrades.btnGameHeal.activeSelf && s.upgrades.SkillsReleaseIcons[0].activeSelf);
    }

    [Fact]
    public void SkinsAreBoughtOnceThenPutOnForFree()
    {
        GameScene s = Start(("xpCurrency", 300), ("CustomSkinCoin1", 1));
        Assert.Equal((true, false), (s.slots[0].MyCoin.activeSelf, s.slots[1].MyCoin.activeSelf));
        s.slots[0].buyTexture();
        // The first buy takes 100 from 300, puts the texture on the shared material and saves the
        // slot as bought.
        Assert.Equal((200, 1, false, 1), (s.gm.playerInfo.xpCurrency, s.player.currentSkin, s.slots[0].MyCoin.activeSelf, PlayerPrefs.GetInt("CustomSkinCoin0")));
        Assert.Same(s.textures[0], s.material.mainTexture);
        s.material.mainTexture = null;
        s.slots[0].buyTexture();
        Assert.Equal((200, 1), (s.gm.playerInfo.xpCurrency, s.player.currentSkin));
        Assert.Same(s.textures[0], s.material.mainTexture);
    }

    [Fact]
    public void ANewColourIsChargedOnceAndResetRestoresThePicker()
    {
        GameScene s = Start(("xpCurrency", 100));
        Color red = new Color(1, 0, 0);
        s.colorImage.color = red;
        s.slots[0].buyColor();
        s.slots[0].buyColor();
        Assert.Equal((50, 1, red), (s.gm.playerInfo.xpCurrency, s.player.currentColor, s.material.color));
        s.colorImage.color = s.picker.color = new Color(0, 0, 1);
        // resetColor brings back the bought red on both the image and the picker.
        s.slots[0].resetColor();
        Assert.Equal((red, red), (s.colorImage.color, s.picker.color));
    }

    [Fact]
    public void WaterSlowsTheAnimalsFloatsThemAndSamplesTheSurface()
    {
        GameScene s = Start();
        Collider water = s.water.GetComponent<BoxCollider>();
        GameObject probe = s.probes["player"];
        WaterExtrusion extrusion = probe.GetComponent<WaterExtrusion>();
        BotController bot = s.probes["bot"].transform.parent.GetComponent<BotController>();
        allyScript ally = s.probes["ally"].transform.parent.GetComponent<allyScript>();
        // The probe sits at its animal's origin, so it is 0.5 under the water's top at -4 + 10 / 2
        // = 1.
        probe.transform.parent.position = new Vector3(0, 0.5f, 0);
        // Each probe gets the enter message; all three animals are expected at half speed and the
        // surface at 1.
        foreach (GameObject animal in s.probes.Values) { animal.SendMessage("OnTriggerEnter", water); }
        Assert.Equal((0.5f, 0.5f, 0.5f, 1f), (s.player.speedFactor, bot.speedFactor, ally.speedFactor, extrusion.yPos));
        probe.SendMessage("OnTriggerStay", water);
        // Half a unit under the surface pushes by 1.5 times gravity, from rest.
        Assert.Equal(9.81f * 1.5f * Physics.step, probe.transform.parent.GetComponent<Rigidbody>().velocity.y, 4);
        // Where the water drops by one, the surface reads 0 from the next sample, 0.2 s on.
        s.water.transform.position = new Vector3(0, -5, 0);
        for (int i = 0; i < 9; i++) { SceneManager.RunFrame(); }
        Assert.Equal(1f, extrusion.yPos);
        SceneManager.RunFrame();
        Assert.Equal(0f, extrusion.yPos);
        foreach (GameObject animal in s.probes.Values) { animal.SendMessage("OnTriggerExit", water); }
        Assert.Equal((1f, 1f, 1f), (s.player.speedFactor, bot.speedFactor, ally.speedFactor));
    }

    [Fact]
    public void RefusedPurchasesChargeAndChangeNothing()
    {
        GameScene s = Start(("xpCurrency", 40), ("waterLvl", 10));
        UpgradeManager u = s.upgrades;
        // 40 coins are not enough for hp, so neither the balance nor the level moves.
        u.UpgradeButton("hp");
        Assert.Equal((40, 0), (s.gm.playerInfo.xpCurrency, u.healthLvl));
        s.gm.playerInfo.xpCurrency = 5000;
        s.gm.playerInfo.PLEVEL = 4;
        // A maxed level, a skill under player level 5 and an unknown code are all refused without
        // charge.
        u.UpgradeButton("wt");
        u.UpgradeButton("s1");
        u.UpgradeButton("xx");
        Assert.Equal((5000, 10, false), (s.gm.playerInfo.xpCurrency, u.waterLvl, u.btnHeal.activeSelf));
        s.gm.playerInfo.PLEVEL = 5;
        u.UpgradeButton("s1");
        // A second click on an owned skill charges nothing: 5000 drops by one price to 4000.
        u.UpgradeButton("s1");
        Assert.Equal(4000, s.gm.playerInfo.xpCurrency);
    }
}
