/*
 * Drives a progress bar toward the next medal on the current stage. Each frame it stretches the
 * bar across the screen and finds the first medal limit that the live time score is still below.
 * It shows the score's progress between that limit and the one before it. It colours the bar by
 * whether the stored highest medal for the stage is above that band's position.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarBar : MonoBehaviour 
{
    public RectTransform myCanvas;
    public RectTransform myTransform;
    public Slider mySlider;
    public Image fill;
    public Image handle;


    Vector2 wantedScale;

    public int h = 20;
    public int padding = 10;

    public Color activeFillCol = new Color(1f, 0.7f, 0f, 1f);
    public Color inactiveFillCol = new Color(0.05f, 0.05f, 0.05f, 0.7f);

    public Color activeHandleCol = new Color(1f, 0.7f, 0f, 1f);
    public Color inactiveHandleCol = new Color(0.05f, 0.05f, 0.05f, 0.7f);

    void Start()
    {

    }

    // Update is called once per frame
	void Update () 
	{
        // Dividing the screen width by the canvas scale gives the width in canvas units, less the
        // padding on both sides. For example, 1080 pixels at scale 2 with padding 10 gives 520.
        wantedScale.x = Screen.width / myCanvas.localScale.x - padding -padding;
        wantedScale.y = h;

        myTransform.sizeDelta = wantedScale;

        //## bronze
        if (GameManager.Instance.getTimeScore() < TableEntry.bronzeLimit)
        {
            // In the bronze band, progress is measured from zero up to bronzeLimit.
            mySlider.value = GameManager.Instance.getTimeScore() / TableEntry.bronzeLimit;
            // Bands are numbered 0 for bronze up to 4 for diamond. A stored highest medal above
            // the band's number switches the bar to the inactive colours.
            if(TableManager.Instance.getHighestMedal(PFData.mapNames[PlayerPrefs.GetInt("StageIndex")]) >0)
            {
                handle.color = inactiveHandleCol;
                fill.color = inactiveFillCol;
            }
            else
            {
                handle.color = activeHandleCol;
                fill.color = activeFillCol;
            }
        }
        //## silver
        else if (GameManager.Instance.getTimeScore() < TableEntry.silverLimit)
        {
            // Later bands subtract the previous limit and divide by the band's width, so the
            // slider starts again from empty at each limit. This relies on the limits rising from
            // bronze to diamond.
            mySlider.value = (GameManager.Instance.getTimeScore() - TableEntry.bronzeLimit) / (TableEntry.silverLimit - TableEntry.bronzeLimit);
            if (TableManager.Instance.getHighestMedal(PFData.mapNames[PlayerPrefs.GetInt("StageIndex")]) > 1)
            {
                handle.color = inactiveHandleCol;
                fill.color = inactiveFillCol;
            }
            else
            {
                handle.color = activeHandleCol;
                fill.color = activeFillCol;
            }
        }
        //##gold
        else if (GameManager.Instance.getTimeScore() < TableEntry.goldLimit)
        {
            mySlider.value = (GameManager.Instance.getTimeScore() - TableEntry.silverLimit) / (TableEntry.goldLimit - TableEntry.silverLimit);
            if (TableManager.Instance.getHighestMedal(PFData.mapNames[PlayerPrefs.GetInt("StageIndex")]) > 2)
            {
                handle.color = inactiveHandleCol;
                fill.color = inactiveFillCol;
            }
            else
            {
                handle.color = activeHandleCol;
                fill.color = activeFillCol;
            }
        }
        //## platinum
        else if (GameManager.Instance.getTimeScore() < TableEntry.platinumLimit)
        {
            mySlider.value = (GameManager.Instance.getTimeScore() - TableEntry.goldLimit) / (TableEntry.platinumLimit - TableEntry.goldLimit);
            if (TableManager.Instance.getHighestMedal(PFData.mapNames[PlayerPrefs.GetInt("StageIndex")]) > 3)
            {
                handle.color = inactiveHandleCol;
                fill.color = inactiveFillCol;
            }
            else
            {
                handle.color = activeHandleCol;
                fill.color = activeFillCol;
            }
        }
        else if (GameManager.Instance.getTimeScore() < TableEntry.diamondLimit)
        {
            //#####first diamond
            mySlider.value = (GameManager.Instance.getTimeScore() - TableEntry.platinumLimit) / (TableEntry.diamondLimit - TableEntry.platinumLimit);
            if (TableManager.Instance.getHighestMedal(PFData.mapNames[PlayerPrefs.GetInt("StageIndex")]) > 4)
            {
                handle.color = inactiveHandleCol;
                fill.color = inactiveFillCol;
            }
            else
            {
                handle.color = activeHandleCol;
                fill.color = activeFillCol;
            }
        }
        else
        {
            // When the score is at or past diamondLimit, the bar stays full and inactive whatever
            // medal is stored.
            mySlider.value = 1f;
            handle.color = inactiveHandleCol;
            fill.color = inactiveFillCol;
        }
	}
}
