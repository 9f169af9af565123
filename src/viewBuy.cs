/*
 * Shop entry for one player skin texture, chosen by id, plus color buying for the skin. It edits
 * the shared material of the player's first skin renderer, so changes show on every renderer that
 * uses that material. Purchases go through gm.Buy. A bought texture is recorded in the bought
 * array and under the PlayerPrefs key CustomSkinCoin plus id.
 */
using uCPf;
using UnityEngine;
using UnityEngine.UI;

public class viewBuy : MonoBehaviour {

    public Sprite[] spArray;
    public Texture[] textureArray;

    public Material horseView;

    public int[] textureCount;
    public bool[] bought;

    public int id;

    public Image colorPicker;
    public int colorCount;

    public GameManager gm;

    public ColorPicker cP;

    public GameObject MyCoin;

    void Start()
    {
        // HasKey ignores the stored value, so any saved entry for this id hides the coin icon.
        if (PlayerPrefs.HasKey("CustomSkinCoin" + id)) { MyCoin.SetActive(false); }
        horseView = gm.GetComponent<PlayerController>().player.GetComponent<CustomizeController>().skinChangeRenderers[0].sharedMaterial;
    }

    void Update()
    {
   
    }

    public void buyTexture()
    {
        if (!bought[id])
        {
            if (gm.Buy(textureCount[id]))
            {
                GBNHZshow.Instance.Show("buyitem");
                LANRIDORFlurry.Instance.pSetEventKeyVal("Buy skin", id.ToString());
                // Fetched again so the texture goes onto the renderer's current material rather
                // than the one cached in Start.
                horseView = gm.GetComponent<PlayerController>().player.GetComponent<CustomizeController>().skinChangeRenderers[0].sharedMaterial;
                horseView.mainTexture = textureArray[id];
                bought[id] = true;
                MyCoin.SetActive(false);
                PlayerPrefs.SetInt("CustomSkinCoin" + id, 1);
                gm.GetComponent<PlayerController>().currentSkin++;
            }
        }
        else
        {
            // An owned texture is applied again with no charge.
            horseView.mainTexture = textureArray[id];
        }
    }

    public void buyColor()
    {
        // Charges only when the picked color differs from the material's color, so choosing the
        // current color costs nothing.
        if (colorPicker.color != horseView.color)
        {
            if (gm.Buy(colorCount))
            {
                GBNHZshow.Instance.Show("buyitem");
                LANRIDORFlurry.Instance.pSetEventKeyVal("Buy color", colorPicker.color.ToString());
                horseView.color = colorPicker.color;
                gm.GetComponent<PlayerController>().currentColor++;
            }
        }
    }

    public void resetColor()
    {
        if (colorPicker.color != horseView.color)
        {
            // Puts both the swatch image and the picker component back to the material's color,
            // discarding an unbought choice.
            colorPicker.color = horseView.color;
            cP.color = horseView.color;
        }
    }
}
