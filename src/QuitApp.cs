/*
 * Clicking this object's Button quits the application; Application.Quit does nothing inside the
 * Unity editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitApp : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Quit();
        });
    }

    private void Quit()
    {
        Application.Quit();
    }
}
