using System.Collections.Generic;
using System.IO; //filesystem
using UnityEngine;
using UnityEngine.UI;
using Sirenix.Serialization; //serialization api to use with NPC objects

/// <summary>
/// Each window instance sets inst to itself, so the newest open window is the one the file and
/// folder items talk to.
/// </summary>
public class SaveDialogue : MonoBehaviour // bound object for saving, requires direct instantiation rather than just calling like an actual dialog
{
	public List<GameObject> folderItems = new List<GameObject>();
	public List<GameObject> fileItems = new List<GameObject>();

	public GameObject folderPrefabItem;
	public GameObject filePrefabItem;

	public static SaveDialogue inst;
	public Transform folderPanel;
	public Transform filePanel;
	public Text inputText;
    public Text folderURLText;

    public GameObject rootCanvas;

	private string curLocation;
	public string defLocation; // default opening dir

	private void Awake()
	{
		inst = this;
	}

	void Start()
    {
        if (defLocation == "" || defLocation == null)
        {
            // An empty or unset defLocation falls back to the app's persistent data folder.
            curLocation = Application.persistentDataPath;
            NavigateTo(curLocation);
        }
        else
        {
            curLocation = defLocation;
            NavigateTo(curLocation);
        }
    }

    private void UpdateURL()
    {
        folderURLText.text = curLocation;
    }

    private void GetFoldersInCurDirectory()
	{
		// Assuming we are in the path we want to read
		//assuming we wont be called if none are found

		string[] dirs = Directory.GetDirectories(curLocation);

		// A folder with no subfolders gets a single ".." item so the user can still go back up.
		if (dirs.Length != 0)
		{
			for (int i = 0; i < dirs.Length; i++)
			{
				// A folder that has subfolders gets no ".." item; going up then needs GoUpFolder.
				GameObject folderClone = Instantiate(folderPrefabItem, folderPanel);
				folderClone.GetComponent<FolderMetaHelper>().UpdateFolderMeta(dirs[i]);
				folderItems.Add(folderClone);
			}
		} else // since then console gets angry
		{
			GameObject folderClone = Instantiate(folderPrefabItem, folderPanel);
            folderClone.GetComponent<FolderMetaHelper>().UpdateFolderMeta(".."); // insert controls to just navigate up one
			folderItems.Add(folderClone);
        }
	}

	private void GetFilesInCurDirectory()
	{
		// Assuming we are in the path we want to read
		//assuming we wont be called if none are found

		string[] files = Directory.GetFiles(curLocation);

		if (files.Length != 0)
		{
			for (int i = 0; i < files.Length; i++)
			{
				GameObject fileClone = Instantiate(filePrefabItem, filePanel);
				fileClone.GetComponent<FileMetaHelper>().UpdateFileMeta(files[i]);
				fileItems.Add(fileClone);
			}
		}
	}

	private void DeleteExistingFiles()
	{
		foreach (GameObject file in fileItems)
		{
			Destroy(file);
		}
		fileItems.Clear(); //now reset our array to not store old references
	}

	private void DeleteExistingFolders()
	{
		foreach (GameObject folder in folderItems) 
		{
			Destroy(folder);
		}
		folderItems.Clear(); //now reset our array to not store old references
	}

    public void GoUpFolder()
    {
        // GetFullPath collapses the ".." part, so "C:/a/b" becomes "C:/a/". The forward slash suits
        // Windows and Linux paths alike.
        NavigateTo(Path.GetFullPath(Path.Combine(curLocation, @"../")));
    }

	public void SelectFile(string file) 
	{
		inputText.text = file;
	}

	public void NavigateTo(string path)
	{
        if (path == "..") // then request up-breadcrumb 
        {
            GoUpFolder();
            return;
        }

		// Old items are cleared before the new listing so the lists hold only the current folder.
		curLocation = path;
		//first wipe any existing references to files to prevent duplication
		DeleteExistingFiles();
		DeleteExistingFolders();
		// then spin up new folders
		GetFoldersInCurDirectory();

		//then spin up new files
		GetFilesInCurDirectory();

        UpdateURL();
    }

	public void AttemptSave()
	{
		//no attempt to save if the file name is empty
		if (inputText.text != "" && !CheckForExistingFile()) //the second part of the equation ensures we aren't passed an existing file, and thus confirmation is NOT required
		{
			AttemptWrite();
		}
	}

	private bool CheckForExistingFile()
	{
		foreach (GameObject k in fileItems)
		{
			// Compares with the first Text under the item, which is the shown file name.
			if (k.GetComponentInChildren<Text>().text == inputText.text)
			{
				return true; //we found a match
			}
		}
		return false; // we did not, or the match was null (or impossible)
	}

	private void AttemptWrite()
	{
        // Saves a copy so later rolls don't change what is being written.
        NPC clone = SerializationUtility.CreateCopy(Engine.inst.curNPC) as NPC;

        // Always adds ".npc"; FileMode.Create overwrites any file already at that path.
        string targetPath = curLocation + "/" + inputText.text + ".npc";

        SerializationContext context = new SerializationContext();

        using FileStream stream = new FileStream(targetPath, FileMode.Create);

        IDataWriter writer = SerializationUtility.CreateWriter(stream, context, DataFormat.JSON);

        SerializationUtility.SerializeValue(clone, writer);

        // If serializing throws, the using still closes the stream.
        stream.Close();


    }

    private void SaveSuccessfulReport()
    {

    }

	public void DestroyDialog()
	{
		DeleteExistingFiles();
		DeleteExistingFolders();
		// Destroys the whole window, not just this object; the lists are emptied first so no dead
		// references are left.
		Destroy(rootCanvas); // kill this button, but make sure you get the root
	}


}
