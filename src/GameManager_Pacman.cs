/*
 * Resets the maze by turning all dots back on and moving each targetObjects[i] to
 * targetAnchors[i]. Each frame it checks the dots, and once none are active it keeps adding frame
 * time to specialValue.
 */
using UnityEngine;
using em;

public class GameManager_Pacman : GameManager
{
    [SerializeField] private Pacman_Dot[] dots;
    [SerializeField] private Transform[] targetObjects;
    [SerializeField] private Transform[] targetAnchors;

    private bool startSpecialTimer;

    public override void GameInit ()
	{
		foreach (Pacman_Dot current_Dot in dots) current_Dot.gameObject.SetActive (true);
		startSpecialTimer = false;

		// Loops over the anchors, so targetObjects needs at least as many entries as
		// targetAnchors.
		for(int i = 0; i < targetAnchors.Length; i++)
		{
			targetObjects[i].position = targetAnchors[i].position;
		}
	}

    private void Update()
    {
        if (!startSpecialTimer)
        {
            bool isWinning = true;
            foreach (Pacman_Dot current_Dot in dots)
            {
                if (current_Dot.gameObject.activeSelf) isWinning = false;
            }
            if (isWinning)
            {
                startSpecialTimer = true;
            }
        }
        else
        {
            specialValue += Time.deltaTime;
        }
    }

}
