/*
 * Shows the score table for one stage at a time in eight parallel text columns: rank, car, five
 * medal counts from diamond down to bronze, and best time. Start writes the headers and fills in
 * the first stage after a short delay. NextMap cycles through the stage names. GoBack clears the
 * first-boot flag and reloads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TableViewer : MonoBehaviour 
{
    public Text title;
    public Text[] columns;

    int mapIndex = 0;

	// Use this for initialization
	void Start () 
    {
        ClearColumns();

        // DelayStart is looked up by name here, so renaming the method breaks this call.
        Invoke("DelayStart", 0.4f);

        
	}

    void DelayStart()
    {
        title.text = PFData.mapNames[mapIndex];
        WriteText(PFData.mapNames[mapIndex]);
    }
    public void NextMap()
    {
        ClearColumns();
        mapIndex++;
        // Wraps from past the last stage back to the first.
        if (mapIndex >= PFData.mapNames.Length || mapIndex < 0)
        {
            mapIndex = 0;
        }
        title.text = Text.replace_str(PFData.mapNames[mapIndex]);
        WriteText(PFData.mapNames[mapIndex]);
    }

    void ClearColumns()
    {
        // Each column gets its header followed by a blank line, so columns needs at least eight
        // elements.
        columns[0].text = "#" +"\n\n";
        columns[1].text = "汽车" + "\n\n";
        columns[2].text = "<color=#FFAA00>5*</color>" + "\n\n";
        columns[3].text = "<color=#FFAA00>4*</color>" + "\n\n";
        columns[4].text = "<color=#FFAA00>3*</color>" + "\n\n";
        columns[5].text = "<color=#FFAA00>2*</color>" + "\n\n";
        columns[6].text = "<color=#FFAA00>1*</color>" + "\n\n";
        columns[7].text = "最佳" + "\n\n";
        
    }

    void WriteText(string mappi)
    {
        List<TableEntry> list = TableManager.Instance.getSortedList(mappi);

        int counter = 1;

        ClearColumns();

        foreach (TableEntry t in list)
        {
            // Each row appends one line to every column, which keeps the columns aligned. Ranks
            // start at 1 and follow the order that getSortedList returns.
            columns[0].text += (counter) + "\n";
            columns[1].text += Text.replace_str(t.carName) + "\n";
            columns[2].text += t.diamond + "\n";
            columns[3].text += t.platinum + "\n";
            columns[4].text += t.gold + "\n";
            columns[5].text += t.silver + "\n";
            columns[6].text += t.bronze + "\n";

            columns[7].text += MyUtils.floatToTimecodeString (t.bestScore) + "\n";

            counter++;
        }
    }

    public void GoBack()
    {
        //for restarting firstLaunch
        if(PlayerPrefs.HasKey("FirstBootDone"))
        {
            PlayerPrefs.DeleteKey("FirstBootDone");
        }

        if (SoundManager.Instance != null)
            SoundManager.Instance.MenuClick();
        if (MainosManager.Instance != null)
            MainosManager.Instance.DestroyBanner();
		GeneralManager.Instance.CheckCurrentCarUnlockStatus();
		GeneralManager.Instance.DoRestart(true);
        MySceneLoader.LoadLevel("game");
    }
}
