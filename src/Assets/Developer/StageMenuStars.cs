/*
 * Shows the best time and the star count for the stage whose index is stored under the StageIndex
 * preference. Both are refreshed every frame and blanked while the table manager reports the stage
 * as not unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageMenuStars : MonoBehaviour 
{
    public Text myText;
    public Image [] myStars;

    public Color inactiveCol = Color.black;
    public Color activeCol = Color.yellow;

    void Start()
    {
        UpdateHighscore();
        ColorStars(TableManager.Instance.getHighestMedal(PFData.mapNames[ PlayerPrefs.GetInt("StageIndex")]));
    }


	// Update is called once per frame
	void Update () 
	{
        if (!TableManager.Instance.isUnlocked())
        {
            HideAll();
            return;
        }

        UpdateHighscore();
        ColorStars(TableManager.Instance.getHighestMedal(PFData.mapNames[PlayerPrefs.GetInt("StageIndex")]));
	}

    void UpdateHighscore()
    {
        myText.text = MyUtils.floatToTimecodeString(TableManager.Instance.getHighestScore(PFData.mapNames[PlayerPrefs.GetInt("StageIndex")]));
    }

    /// <summary>
    /// Clamps num to the number of stars, paints every star inactive, then paints the first num
    /// active. A value of 3 with 5 stars lights stars 0 to 2, and 7 lights all 5.
    /// </summary>
    void ColorStars(int num)
    {
        num = Mathf.Clamp(num, 0, myStars.Length);
        for(int i=0; i<myStars.Length;i++)
        {
            myStars[i].color = inactiveCol;
        }
        for (int i = 0; i < num; i++)
        {
            myStars[i].color = activeCol;
        }
    }

    void HideAll()
    {
        for (int i = 0; i < myStars.Length; i++)
        {
            // Color.clear is fully transparent, so the stars vanish without being disabled.
            myStars[i].color = Color.clear;
        }
        myText.text = string.Empty;
    }
}
