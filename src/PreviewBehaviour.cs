using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skin's preview in the shop, with its equip button.
/// </summary>
public class PreviewBehaviour : MonoBehaviour
{
    // The skin's index in SkinHandler.SkinPreviews.
    public int index;
    public Text equipText;

    public void Equip()
    {
        FindObjectOfType<SkinHandler>().ChangeSkin(index);
        EquipText();
        PlayerPrefs.SetInt("Penguin", index);
    }

    public void EquipText()
    {
        equipText.text = "EQUIPPED";
    }

    public void Unequip()
    {
        equipText.text = "EQUIP";
    }
}
