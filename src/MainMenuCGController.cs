using System.Collections.Generic;
using UnityEngine;

public class MainMenuCGController : MonoBehaviour // own the CanvasGroups that belong the the main menu
{
    public static MainMenuCGController inst; // a simple singleton

    public List<CanvasGroup> cgs = new List<CanvasGroup>(); // a manually populated array of canvas groups

    private void Awake()
    {
        inst = this;
    }


    /// <summary>
    /// linkedCG should also be in cgs, or it stays open the next time another page is chosen.
    /// </summary>
    public void SwitchTo(CanvasGroup linkedCG) // a function that will open the CanvasGroup given (linkedCG) and close the rest
    {
        foreach (CanvasGroup g in cgs) // for each cg that we own, close them
        {
            // Alpha alone only hides the page; raycasts and interactable are turned off too so
            // hidden buttons can't be clicked.
            g.alpha = 0;
            g.blocksRaycasts = false;
            g.interactable = false;
        }

        // ...then open the linked one!
        linkedCG.alpha = 1;
        linkedCG.blocksRaycasts = true;
        linkedCG.interactable = true;
    }
}
