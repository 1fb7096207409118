using UnityEngine.UI;
using UnityEngine;

public class MainMenuButton : Button // a simple custom ui button that is supposed to control the main menu CG switching engine to alternate pages
{
    public CanvasGroup linkedCG; //the menu cg that is associated with the button

    /// <summary>
    /// Not wired to onClick here; it has to be bound in the editor.
    /// </summary>
    public void OnClick()
    {
        // linkedCG must be in the controller's cgs list, or it won't be closed when another page
        // opens.
        MainMenuCGController.inst.SwitchTo(linkedCG); // request the maincontroller to move us to it
    }
}
