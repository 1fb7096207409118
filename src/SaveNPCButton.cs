/*
 * Clicking this object's Button spawns a save window from the prefab; each click adds another
 * copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveNPCButton : MonoBehaviour
{
    public GameObject saveWindowPrefab;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowSave();
        });
    }

    private void ShowSave()
    {
        Instantiate(saveWindowPrefab);
    }
}
