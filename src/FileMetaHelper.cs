/*
 * Shows a file name as a dialogue button; clicking copies it into the save input.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileMetaHelper : MonoBehaviour
{
    public string file;
    public Text fileText;

    public void UpdateFileMeta(string path)
    {
        file = path;
        fileText.text = System.IO.Path.GetFileName(path);
    }

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Select();
        });
    }

    private void Select()
    {
        // Sends the displayed name, not the full path in file.
        SaveDialogue.inst.SelectFile(fileText.text);
    }

}
