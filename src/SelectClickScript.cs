/*
 * Holds the select-scene button handlers, which talk to SelectManager only through its static
 * fields. Runner buttons set a 1-based choice and raise isClicked so the manager highlights that
 * runner. A difficulty button with no runner chosen just picks one at random and highlights it;
 * once a runner is chosen, the same button saves the difficulty and raises needDataSetting, which
 * makes SelectManager write the race data and load ReadyScene.
 */
using UnityEngine;

public class SelectClickScript : MonoBehaviour {

	/// <summary>
	/// choice is 1-based and 0 means none yet; SelectManager subtracts 1 to index cameras and
	/// players.
	/// </summary>
	public void player1Chose()
    {
        SelectManager.choice = 1;
        SelectManager.isClicked = true;
    }

    // player2
	public void player2Chose()
    {
        SelectManager.choice = 2;
        SelectManager.isClicked = true;
    }

    // player3
	public void player3Chose()
    {
        SelectManager.choice = 3;
        SelectManager.isClicked = true;
    }

    // player4
	public void player4Chose()
    {
        SelectManager.choice = 4;
        SelectManager.isClicked = true;
    }

    // player5
	public void player5Chose()
    {
        SelectManager.choice = 5;
        SelectManager.isClicked = true;
    }

    // player6
	public void player6Chose()
    {
        SelectManager.choice = 6;
        SelectManager.isClicked = true;
    }

    // player7
    public void player7Chose()
    {
        SelectManager.choice = 7;
        SelectManager.isClicked = true;
    }

    // player8
	public void player8Chose()
    {
        SelectManager.choice = 8;
        SelectManager.isClicked = true;
    }

    public void ExpertGameStart()
    {
        if (SelectManager.choice == 0)
        {
            // Random.Range with integers excludes the maximum, so this gives 1 to 8, and the
            // clamps keep it there. The game does not start until a difficulty button is pressed
            // again.
            SelectManager.choice = Random.Range(1, 9);

            if (SelectManager.choice < 1) SelectManager.choice = 1;
            else if (SelectManager.choice > 8) SelectManager.choice = 8;
            SelectManager.isClicked = true;
        }
        else
        {
            // Saved both in the static field and under "NormalExpert", which ReadyManager reads to
            // choose the race level.
            SelectManager.easyNormalExpert = (int)SelectManager.EasyNormalExpert.Expert;
            PlayerPrefs.SetInt("NormalExpert", (int)SelectManager.EasyNormalExpert.Expert);
            SelectManager.needDataSetting = true;
        }
    }

    /// <summary>
    /// Follows the same flow as ExpertGameStart, with Normal as the difficulty.
    /// </summary>
    public void NormalGameStart()
    {
        if (SelectManager.choice == 0)
        {
            SelectManager.choice = Random.Range(1, 9);

            if (SelectManager.choice < 1) SelectManager.choice = 1;
            else if (SelectManager.choice > 8) SelectManager.choice = 8;
            SelectManager.isClicked = true;
        }
        else
        {
            SelectManager.easyNormalExpert = (int)SelectManager.EasyNormalExpert.Normal;
            PlayerPrefs.SetInt("NormalExpert", (int)SelectManager.EasyNormalExpert.Normal);
            SelectManager.needDataSetting = true;
        }
    }

    /// <summary>
    /// Follows the same flow as ExpertGameStart, with Easy as the difficulty.
    /// </summary>
    public void EasyGameStart()
    {
        if (SelectManager.choice == 0)
        {
            SelectManager.choice = Random.Range(1, 9);

            if (SelectManager.choice < 1) SelectManager.choice = 1;
            else if (SelectManager.choice > 8) SelectManager.choice = 8;
            SelectManager.isClicked = true;
        }
        else
        {
            SelectManager.easyNormalExpert = (int)SelectManager.EasyNormalExpert.Easy;
            PlayerPrefs.SetInt("NormalExpert", (int)SelectManager.EasyNormalExpert.Easy);
            SelectManager.needDataSetting = true;
        }
    }
}
