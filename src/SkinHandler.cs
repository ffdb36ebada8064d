/*
 * Applies the chosen skin's sprites to the JJ renderers and to the JJ_Shoot bullet, shows the fish
 * total, and runs a preview carousel that slides sideways. One skin index is shared by
 * SkinPreviews, Bullets and the switch in GiveRightArray, so all three must keep the same order.
 * ActiveJJ is the equipped skin, while currentSkinViewing is the carousel position. Each carousel
 * move slides every preview 600 units and hides the one left behind a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SkinHandler : MonoBehaviour
{
    public SpriteRenderer[] JJ;
    public GameObject[] Extras;
    public GameObject[] SkinPreviews;
    public Sprite[] Bullets;
    public Text fish;
    public Text fishMenu;
    public int ActiveJJ;

    //For reversing
    int currentSkinViewing;
    int sizeOfSkins;

    //Normal Jacks
    public Sprite[] ClassicJack;
    //Winter Jacks
    public Sprite[] PixelatedJack;
    public Sprite[] BrazilianJack;
    //Summer Jacks
    public Sprite[] GreekJack;
    public Sprite[] BritishJack;
    public Sprite[] HallowenJack;
    //The rest Jacks
    public Sprite[] SantaJack;
    public Sprite[] PirateJack;
    public Sprite[] JetpackJackie;
    public Sprite[] BrownJack;
    public Sprite[] BlueJack;
    public Sprite[] LightBlueJack;
    public Sprite[] GreenJack;
    public Sprite[] PinkJack;
    public Sprite[] DiscoDiva;
    public Sprite[] RobotJack;
    public Sprite[] GoldJack;

    void Start()
    {
        FishUpdate();

        //Change Sprite of JJ
        ActiveJJ = PlayerPrefs.GetInt("Penguin");
        // ChangeSkin first unequips SkinPreviews[ActiveJJ], which here is already the loaded skin,
        // and EquipText marks it again just after.
        ChangeSkin(ActiveJJ);
        currentSkinViewing = ActiveJJ;
        SkinPreviews[ActiveJJ].GetComponent<PreviewBehaviour>().EquipText();

        sizeOfSkins = SkinPreviews.Length;
        SkinPreviews[ActiveJJ].SetActive(true);
        foreach (var skin in SkinPreviews)
        {
            // Passing the saved index as the direction shifts every preview left by 600 times that
            // index, which brings the equipped one into view. For index 3, each preview moves by
            // -1800.
            StartCoroutine(MovePreview(skin.GetComponent<RectTransform>(), currentSkinViewing));
        }
    }

    Sprite[] GiveRightArray(int num)
    {
        //Clear Extras First
        foreach(var extra in Extras)
        {
            extra.SetActive(false);
        }

        // Only 0 to 16 map to a sprite array. Callers of ChangeSkin must stay in that range,
        // because ChangeSkin reads the result's Length.
        switch(num)
        {
            case 0:
                return ClassicJack;
            case 1:
                return JetpackJackie;
            case 2:
                return BrownJack;
            case 3:
                return BlueJack;
            case 4:
                return LightBlueJack;
            case 5:
                return GreenJack;
            case 6:
                return PinkJack;
            case 7:
                return DiscoDiva;
            case 8:
                return BrazilianJack;
            case 9:
                // Only skin 9 uses the extra objects. Every other skin leaves them hidden by the
                // loop above.
                Extras[0].SetActive(true);
                Extras[1].SetActive(true);
                return GreekJack;
            case 10:
                return BritishJack;
            case 11:
                return HallowenJack;
            case 12:
                return PirateJack;
            case 13:
                return PixelatedJack;
            case 14:
                return SantaJack;
            case 15:
                return RobotJack;
            case 16:
                return GoldJack;
            default:
                return null;
        }
    }

    public void ChangeSkin(int num)
    {
        //Disable last effect of Equip
        SkinPreviews[ActiveJJ].GetComponent<PreviewBehaviour>().Unequip();

        ActiveJJ = num;
        Sprite[] newSprites = GiveRightArray(num);
        // Sprites are copied by position, so no skin array may be longer than JJ. Renderers past
        // the end of the array keep their old sprite.
        for(int i = 0; i < newSprites.Length; i++)
        {
            JJ[i].sprite = newSprites[i];
        }

        // The bullet sprite is set only when a JJ_Shoot exists in the scene. The equipped index is
        // not saved here.
        if (FindObjectOfType<JJ_Shoot>() != null)
        {
            //Change Bullet
            FindObjectOfType<JJ_Shoot>().BulletSprite = Bullets[num];
        }
    }

    //UPDATE Fish
    public void FishUpdate()
    {
        // Both labels show the same total, read from ScoreKeeper. PurchaseFish calls this after a
        // purchase.
        fish.text = FindObjectOfType<ScoreKeeper>().fishes.ToString();
        fishMenu.text = FindObjectOfType<ScoreKeeper>().fishes.ToString();
    }

    public void SetCurrentSkinVwBack()
    {
        currentSkinViewing = ActiveJJ;
    }

    public void ChangePreviewSkin(int isNext)
    {
        int num = currentSkinViewing + isNext;
        // With isNext of +1 or -1, this check keeps the index between 0 and sizeOfSkins - 1.
        if (num < 0 || num == sizeOfSkins)
            return;

        // This is started before the index changes. The coroutine runs up to its first yield right
        // away, so it captures the preview being left rather than the new one.
        StartCoroutine("WaitToDisable");
        currentSkinViewing += isNext;
        SkinPreviews[currentSkinViewing].SetActive(true);

        foreach (var skin in SkinPreviews)
        {
            StartCoroutine(MovePreview(skin.GetComponent<RectTransform>(), isNext));
        }
    }

    public void DisableButton(Button button)
    {
        button.interactable = false;
        // The button is locked for 0.5 seconds to space out presses while a slide is running.
        StartCoroutine(DisableButtonCo(button));
    }

    IEnumerator DisableButtonCo(Button button)
    {
        yield return new WaitForSeconds(0.5f);
        button.interactable = true;
    }

    IEnumerator WaitToDisable()
    {
        // After the one-second wait, the old preview is hidden only if the player has moved away
        // from it. Going back and forth quickly leaves it visible.
        int i = currentSkinViewing;
        yield return new WaitForSeconds(1f);
        if (i != currentSkinViewing)
            SkinPreviews[i].SetActive(false);
    }

    IEnumerator MovePreview(RectTransform rt, int direction)
    {
        float time = 1f;
        float currentTime = 0;
        //normalizeValue = speed for lerp action

        float rtPos = rt.anchoredPosition.x - 600 * direction;

        // The target x is fixed before the loop. Each frame lerps from the current position with a
        // growing t, so the motion eases out and takes about 1/2.25 ≈ 0.44 seconds. On the last
        // pass t can exceed 1, which Vector3.Lerp clamps, so the preview lands exactly on the
        // target.
        while (currentTime <= time)
        {
            currentTime += 2.25f * Time.deltaTime;
            float normalizeValue = currentTime / time; // intervalle: 0-1, with : to 0.5 slower to start
            rt.anchoredPosition = Vector3.Lerp(rt.anchoredPosition, new Vector2(rtPos, rt.anchoredPosition.y), normalizeValue);
            yield return null;
        }

        time = 1f;
        currentTime = 0;
    }
}
