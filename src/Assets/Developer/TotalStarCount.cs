/*
 * Shows the total count from the table manager beside a star. Any count of zero or more makes the
 * star active, and a negative count dims the star and blanks the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalStarCount : MonoBehaviour 
{
    public Image myStar;
    public Text myText;

    public Color inactiveCol = new Color(0.05f, 0.05f, 0.05f, 0.7f);
    public Color activeCol = new Color(1f, 0.7f, 0f, 1f);

    void Start()
    {
        myText.text = string.Empty;
    }

    // Update is called once per frame
    void Update () 
    {
        if (TableManager.Instance.getTotalCount() >= 0)
        {
            myStar.color = activeCol;
            myText.text = string.Empty+TableManager.Instance.getTotalCount();
        }
        else
        {
            myStar.color = inactiveCol;
            myText.text = string.Empty;
        }
	}
}
