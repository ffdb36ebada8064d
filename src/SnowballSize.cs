/*
 * Cycles a saved snowball size through 1, 2 and 3 and applies it to two buttons. The snowball
 * settings button scales to 1, 1.25 or 1.5 and its label changes to match. The in-game ball button
 * scales to 0.8, 1 or 1.2 and moves further from its anchor.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnowballSize : MonoBehaviour
{
    [SerializeField]
    Button snowball;
    Text snowballText;

    [SerializeField]
    Button gameball;
    int size = 1;

    // Start is called before the first frame update
    void Start()
    {
        snowballText = snowball.transform.GetChild(0).GetComponent<Text>();

        // PlayerPrefs returns 0 for a missing key. SetSizes then matches no branch and keeps the
        // editor layout, and the first ChangeSize moves the size to 1.
        size = PlayerPrefs.GetInt("SnowballSize");
        SetSizes(size);
    }

    public void ChangeSize()
    {
        size++;
        // The value wraps after 3, so 3 goes back to 1.
        if (size > 3)
            size = 1;

        PlayerPrefs.SetInt("SnowballSize", size);
        SetSizes(size);
    }

    void SetSizes(int size)
    {
        if (size == 1)
        {
            snowball.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1);
            gameball.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1);
            gameball.GetComponent<RectTransform>().anchoredPosition = new Vector3(50, 50, 0);
            snowballText.text = "SMALL";
        }
        else if (size == 2)
        {
            snowball.GetComponent<RectTransform>().localScale = new Vector3(1.25f, 1.25f, 1);
            gameball.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1);
            gameball.GetComponent<RectTransform>().anchoredPosition = new Vector3(55, 55, 0);
            snowballText.text = "MEDIUM";
        }
        else if (size == 3)
        {
            snowball.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1);
            gameball.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1);
            gameball.GetComponent<RectTransform>().anchoredPosition = new Vector3(60, 60, 0);
            snowballText.text = "LARGE";
        }
    }
}
