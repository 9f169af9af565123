/*
 * Keeps the player's four stat levels and three skill unlocks in PlayerPrefs, loading them in
 * Awake and writing them back through SavePP after every purchase. UpgradeButton is the UI entry
 * point. It checks the level cap or the player level, then asks gm.Buy for the price, and on
 * success raises the level, saves and refreshes the buttons. SavePP also pushes the derived
 * maximums and the damage multiplier into the PlayerController on the same object, so a purchase
 * takes effect at once. Update redraws the fill bars and price labels every frame from the current
 * levels. CheckUpgradesButtons hides the buy buttons for stats that reached level 10.
 */
using uCPf;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class UpgradeManager : MonoBehaviour {

    /// <summary>
    /// Fill bars for the four stat levels. Update sets each to level / 10, so level 10 is a full
    /// bar.
    /// </summary>
    public Image barHealthUpgrade, barWaterUpgrade, barAgilityUpgrade, barFoodUpgrade;
    public int healthLvl;
    public int agilityLvl;
    public int foodLvl;
    public int waterLvl;
    /// <summary>
    /// Prices that Update recomputes every frame as 50 + 50 × level. UpgradeButton reads them as
    /// the cost of the next level.
    /// </summary>
    public int healthCount, waterCount, agilityCount, foodCount;
    public Text healthCountText, waterCountText, agilityCountText, foodCountText;

    /// <summary>
    /// Ownership flags read from PlayerPrefs. 1 means owned, and 0 means not owned; 0 is also what
    /// a missing key gives.
    /// </summary>
    private int skillHeal, skillSwipe, skillSearch, Horn;

    public GameObject btnHeal;
    public GameObject btnGameHeal, btnSwipe, btnSearch;
    public GameObject btnHealClose, btnSwipeClose, btnSearchClose, btnHornClose;
    public GameObject btnHealOpen, btnSwipeOpen, btnSearchOpen, btnHornOpen;

    public GameObject[] PlayerCoinBars;

    private GameManager gm;

    public GameObject[] SkillsCostTexts;
    public GameObject[] SkillsCostIcons;
    public GameObject[] SkillsReleaseIcons;

    /// <summary>
    /// gm must be set before LoadPP and before any purchase, because SavePP reads gm.playerInfo.
    /// </summary>
    void Awake(){
        gm = GetComponent<GameManager>();
        LoadPP();
    }

    void Start()
    {
        CheckUpgradesButtons();
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts at level 0 with no
    /// skills.
    /// </summary>
    void LoadPP(){
        healthLvl = PlayerPrefs.GetInt("healthLvl");
        agilityLvl = PlayerPrefs.GetInt("agilityLvl");
        foodLvl = PlayerPrefs.GetInt("foodLvl");
        waterLvl = PlayerPrefs.GetInt("waterLvl");

        skillHeal = PlayerPrefs.GetInt("skillHeal");
        skillSwipe = PlayerPrefs.GetInt("skillSwipe");
        skillSearch = PlayerPrefs.GetInt("skillSearch");
        Horn = PlayerPrefs.GetInt("horn");

        // Owned skills have their buttons turned on here. Unowned ones keep whatever state the
        // scene gave them.
        if (skillHeal == 1)
        {
            btnGameHeal.SetActive(true);
            btnHeal.SetActive(true);
            btnHealClose.SetActive(false);
        }

        if (skillSwipe == 1)
        {
            btnSwipe.SetActive(true);
        }

        if (skillSearch == 1)
        {
            btnSearch.SetActive(true);
        }

        SkillsCostTextDisabler();
    }

    public void SavePP(){
        PlayerPrefs.SetInt("healthLvl", healthLvl);
        PlayerPrefs.SetInt("agilityLvl", agilityLvl);
        PlayerPrefs.SetInt("foodLvl", foodLvl);
        PlayerPrefs.SetInt("waterLvl", waterLvl);

        // The maximums are read back from the prefs written just above, so a level raised in
        // UpgradeButton before this call is already counted. For example, healthLvl 3 gives
        // healthMax 100 + 300 = 400.
        GetComponent<PlayerController>().healthMax = 100 + 100 * PlayerPrefs.GetInt("healthLvl");
        GetComponent<PlayerController>().rageMax = 100 + 100 * PlayerPrefs.GetInt("waterLvl");
        GetComponent<PlayerController>().oxygenMax = 100 + 100 * PlayerPrefs.GetInt("foodLvl");
        GetComponent<PlayerController>().energyMax = 100 + 100 * PlayerPrefs.GetInt("agilityLvl");
        // Example: Skill_0_lvl 2 and horn 1 give (1 + 0.2) × (1 + 1) = 2.4. With neither key set,
        // the multiplier is 1.
        GetComponent<PlayerController>().dmg_multiplier = (1f + PlayerPrefs.GetInt("Skill_0_lvl") / 10f) * (1 + PlayerPrefs.GetInt("horn", 0));

        PlayerPrefs.SetInt("skillHeal", skillHeal);
        PlayerPrefs.SetInt("skillSwipe", skillSwipe);
        PlayerPrefs.SetInt("skillSearch", skillSearch);
        PlayerPrefs.SetInt("horn", Horn);
        PlayerPrefs.SetInt("xpCurrency", gm.playerInfo.xpCurrency);

        // Flushes all the keys set above to disk in one write.
        PlayerPrefs.Save();
    }

    void Update(){
        // The heal buttons are toggled every frame. A player level below 4 shows the closed
        // button, and level 4 or above shows the open one.
        if (GetComponent<GameManager>().playerInfo.PLEVEL < 4)
        {
            btnHealOpen.SetActive(false);
            btnHealClose.SetActive(true);
        }
        else
        {
            btnHealOpen.SetActive(true);
            btnHealClose.SetActive(false);
        }

        // Dividing by 10f keeps the result a float; integer division would show every level below
        // 10 as an empty bar. For example, healthLvl 3 gives a fill of 0.3.
        barHealthUpgrade.fillAmount = healthLvl / 10f;
        barWaterUpgrade.fillAmount = waterLvl / 10f;
        barAgilityUpgrade.fillAmount = agilityLvl / 10f;
        barFoodUpgrade.fillAmount = foodLvl / 10f;

        // Example: waterLvl 4 gives a price of 50 + 200 = 250.
        healthCount = 50 + 50 * healthLvl;
        waterCount = 50 + 50 * waterLvl;
        agilityCount = 50 + 50 * agilityLvl;
        foodCount = 50 + 50 * foodLvl;

        // At the level-10 cap the label shows "bought" instead of a price.
        if (healthLvl < 10) { healthCountText.text = healthCount.ToString(); } else { healthCountText.text = "bought"; }
        if (waterLvl < 10) { waterCountText.text = waterCount.ToString(); } else { waterCountText.text = "bought"; }
        if (agilityLvl < 10) { agilityCountText.text = agilityCount.ToString(); } else { agilityCountText.text = "bought"; }
        if (foodLvl < 10) { foodCountText.text = foodCount.ToString(); } else { foodCountText.text = "bought"; }
    }

    /// <summary>
    /// Once the heal skill is owned, swaps its cost text and icon for its release icon. Index 0 of
    /// each array is the one tied to skillHeal.
    /// </summary>
    void SkillsCostTextDisabler()
    {
        if (skillHeal == 1)
        {
            SkillsCostTexts[0].SetActive(false);
            SkillsCostIcons[0].SetActive(false);
            SkillsReleaseIcons[0].SetActive(true);
        }
    }

    public void CheckUpgradesButtons()
    {
        // GameObject.Find returns only active objects. It yields null when the button is already
        // hidden or its panel is inactive, and the null check covers both cases.
        if (healthLvl >= 10)
        {
            GameObject hpBtnUpgrade = GameObject.Find("hpButtonUpgrade");
            if (hpBtnUpgrade != null)
            {
                hpBtnUpgrade.SetActive(false);
            }
        }

        if (waterLvl >= 10)
        {
            GameObject rageBtnUpgrade = GameObject.Find("wtButtonUpgrade");
            if (rageBtnUpgrade != null)
            {
                rageBtnUpgrade.SetActive(false);
            }
        }

        if (agilityLvl >= 10)
        {
            GameObject energyBtnUpgrade = GameObject.Find("agButtonUpgrade");
            if (energyBtnUpgrade != null)
            {
                energyBtnUpgrade.SetActive(false);
            }
        }

        if (foodLvl >= 10)
        {
            GameObject oxygenBtnUpgrade = GameObject.Find("fdButtonUpgrade");
            if (oxygenBtnUpgrade != null)
            {
                oxygenBtnUpgrade.SetActive(false);
            }
        }
    }

    /// <summary>
    /// varName picks the purchase: hp, wt, ag or fd for stats, and s1, s2 or s3 for skills. The
    /// conditions are evaluated left to right, so gm.Buy is called only after the cap or level test
    /// passes. Nothing changes when gm.Buy returns false.
    /// </summary>
    public void UpgradeButton(string varName)
    {

        if (varName == "hp" && healthLvl < 10 && gm.Buy(healthCount))
        {
            GBNHZshow.Instance.Show("upgrade");
            // The event logs the level before the increment, for example 0 for the first purchase.
            LANRIDORFlurry.Instance.pSetEventNameKeyVal("Buy upgrade", varName, healthLvl.ToString());
            healthLvl++;
            SavePP();
            // The refill comes after SavePP so that the current value takes the newly raised
            // maximum.
            GetComponent<PlayerController>().healthCurrent = GetComponent<PlayerController>().healthMax;
        }

        if (varName == "wt" && waterLvl < 10 && gm.Buy(waterCount))
        {
            GBNHZshow.Instance.Show("upgrade");
            LANRIDORFlurry.Instance.pSetEventNameKeyVal("Buy upgrade", varName, waterLvl.ToString());
            waterLvl++;
            SavePP();
        }

        if (varName == "ag" && agilityLvl < 10 && gm.Buy(agilityCount))
        {
            GBNHZshow.Instance.Show("upgrade");
            LANRIDORFlurry.Instance.pSetEventNameKeyVal("Buy upgrade", varName, agilityLvl.ToString());
            agilityLvl++;
            SavePP();
            GetComponent<PlayerController>().energyCurrent = GetComponent<PlayerController>().energyMax;
        }

        if (varName == "fd" && foodLvl < 10 && gm.Buy(foodCount))
        {
            GBNHZshow.Instance.Show("upgrade");
            LANRIDORFlurry.Instance.pSetEventNameKeyVal("Buy upgrade", varName, foodLvl.ToString());
            foodLvl++;
            SavePP();
            GetComponent<PlayerController>().oxygenCurrent = GetComponent<PlayerController>().oxygenMax;
        }

        // Skills need player level 5 and cost a fixed 1000, 7000 or 3000. The == 0 check prevents
        // buying a skill a second time.
        if (varName == "s1" && gm.playerInfo.PLEVEL >= 5 && skillHeal == 0 && gm.Buy(1000))
        {
            GBNHZshow.Instance.Show("buyitem");
            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy skill", "skillHeal");
            skillHeal = 1;
            btnGameHeal.SetActive(true);
            btnHeal.SetActive(true);
            SavePP();
        }

        if (varName == "s2" && gm.playerInfo.PLEVEL >= 5 && skillSwipe == 0 && gm.Buy(7000))
        {
            GBNHZshow.Instance.Show("buyitem");
            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy skill", "skillSwipe");
            skillSwipe = 1;
            btnSwipe.SetActive(true);
            SavePP();
        }

        if (varName == "s3" && gm.playerInfo.PLEVEL >= 5 && skillSearch == 0 && gm.Buy(3000))
        {
            GBNHZshow.Instance.Show("buyitem");
            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy skill", "skillSearch");
            skillSearch = 1;
            btnSearch.SetActive(true);
            SavePP();
        }

        // These run after every call, successful or not, so the buttons and cost labels match the
        // saved state.
        CheckUpgradesButtons();
        SkillsCostTextDisabler();
    }

    /// <summary>
    /// Rechecks on every enable, since Start runs only once.
    /// </summary>
    void OnEnable()
    {
        CheckUpgradesButtons();
    }
}
