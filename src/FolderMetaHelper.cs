using UnityEngine;
using UnityEngine.UI;

public class FolderMetaHelper : MonoBehaviour
{
    public string folder;
    public Text folderText;

    public void UpdateFolderMeta(string path)
    {
        folder = path;

	// since ".." is a magic value that we don't want to break, just write it directly into the text element
        if (folder != "..")
        {
            // DirectoryInfo.Name gives the last part of the path, so a listing of "C:/a/b" shows
            // "b".
            folderText.text = new System.IO.DirectoryInfo(path).Name;
        } else
        {
            folderText.text = "../";
        }

    }

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Navigation();
        });
    }

    private void Navigation()
    {
        // ".." is sent through unchanged; NavigateTo turns it into a step up to the parent folder.
        SaveDialogue.inst.NavigateTo(folder); // tell the SaveDialogue to navigate the user into our folder

    }
}
