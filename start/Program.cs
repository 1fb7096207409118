// The start: does the Unity player's part. It builds the objects that the scene would hold, with the fields
// and editor bindings that the scene would set, then steps the frames and takes typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Main shows the frame that Build returns, then hands each input line to Command and prints the
/// frame that comes back.
/// </summary>
public static class Program
{
    /// <summary>
    /// Build sets this and Application.quitting clears it, so a Quit click ends the loop in Main
    /// before the next line is read.
    /// </summary>
    private static bool running;

    public static void Main()
    {
        Console.Write(Build());
        string line;
        // The running test comes first, so once a command has quit the app no further input line
        // is read. The loop also ends at the end of input or on the line "quit".
        while (running && (line = Console.ReadLine()) != null && line != "quit")
        {
            Console.Write(Command(line));
        }
    }

    /// <summary>
    /// Loads the scene anew and returns the screen after its first frame.
    /// </summary>
    public static string Build()
    {
        // The roots are copied with ToList because Destroy detaches each root from that same list.
        // Clearing the old scene lets Build run again, as every test does.
        foreach (GameObject old in GameObject.roots.ToList())
        {
            UnityEngine.Object.Destroy(old);
        }
        running = true;
        Application.quitting += () => running = false;

        GameObject engineObject = new GameObject("Engine");
        Engine engine = engineObject.AddComponent<Engine>();
        engine.sfx = engineObject.AddComponent<AudioSource>();
        engine.buttonOver = new AudioClip { name = "buttonOver" }; // blank placeholder clips
        engine.buttonClick = new AudioClip { name = "buttonClick" };
        engineObject.AddComponent<MusicManager>();

        GameObject menu = new GameObject("Menu");
        MainMenuCGController controller = menu.AddComponent<MainMenuCGController>();
        // Page order matters: index 0 is the generator page and index 1 the about page, and the
        // next lines and the hidden-at-start settings rely on that.
        controller.cgs.Add(Child("Generator", menu).AddComponent<CanvasGroup>());
        controller.cgs.Add(Child("About", menu).AddComponent<CanvasGroup>());
        GameObject generatorPage = controller.cgs[0].gameObject;
        GameObject aboutPage = controller.cgs[1].gameObject;
        controller.cgs[1].alpha = 0; // hidden at start
        controller.cgs[1].blocksRaycasts = false;
        controller.cgs[1].interactable = false;
        foreach (CanvasGroup page in controller.cgs)
        {
            // Each tab is labelled with its page's name, so the command "click About" finds the
            // AboutTab button by its label.
            MainMenuButton tab = AddButton<MainMenuButton>(page.gameObject.name + "Tab", page.gameObject.name, menu);
            tab.linkedCG = page;
            tab.onClick.AddListener(tab.OnClick);
        }
        AddButton<Button>("Quit", "Quit", menu).gameObject.AddComponent<QuitApp>();

        NPCGenerator generator = generatorPage.AddComponent<NPCGenerator>();
        generator.flawVal = AddText("Flaw", generatorPage);
        generator.struggleVal = AddText("Struggle", generatorPage);
        generator.propVal = AddText("Prop", generatorPage);
        generator.connectionVal = AddText("Connection", generatorPage);
        generator.hookVal = AddText("Hook", generatorPage);
        // Only trait types that the generator maps to a Text get a roll button. For Flaw the
        // button is named RollFlaw and labelled "Roll flaw".
        foreach (Rolltable.RollTableTypes trait in Enum.GetValues<Rolltable.RollTableTypes>().Where(type => generator.ConvertFromTypeToTarget(type) != null))
        {
            GeneratorButton roll = AddButton<GeneratorButton>("Roll" + trait, "Roll " + trait.ToString().ToLower(), generatorPage);
            roll.boundType = trait;
            roll.AdvButton = true;
            roll.onClick.AddListener(roll.Roll);
        }
        GeneratorButton idea = AddButton<GeneratorButton>("FlawIdea", "", generatorPage); // shows its roll on its own label
        idea.boundType = Rolltable.RollTableTypes.Flaw;
        idea.onClick.AddListener(idea.Roll);

        AddButton<Button>("Website", "Website", aboutPage).gameObject.AddComponent<OpenURL>().target = "https://example.com/npc-generator";

        GameObject prefabs = new GameObject("Prefabs"); // prefabs are assets, not in the scene: inactive, so never awake
        prefabs.SetActive(false);
        // The save window sits under the inactive Prefabs root, so its behaviours are not woken
        // here. Only copies that Instantiate places under an active parent get Awake and frames.
        GameObject window = Child("SaveWindow", prefabs);
        SaveDialogue dialogue = window.AddComponent<SaveDialogue>();
        dialogue.rootCanvas = window;
        dialogue.folderURLText = AddText("Path", window);
        dialogue.folderPanel = Child("Folders", window).transform;
        dialogue.filePanel = Child("Files", window).transform;
        dialogue.inputText = AddText("FileName", window);
        // Instantiate copies delegates unchanged, so a listener bound to dialogue would still
        // reach the prefab's component. Looking up SaveDialogue.inst at click time reaches
        // whichever window it points to then.
        AddButton<Button>("Up", "Up", window).onClick.AddListener(() => SaveDialogue.inst.GoUpFolder());
        AddButton<Button>("Save", "Save", window).onClick.AddListener(() => SaveDialogue.inst.AttemptSave());
        AddButton<Button>("Close", "Close", window).onClick.AddListener(() => SaveDialogue.inst.DestroyDialog());
        Button folderItem = AddButton<Button>("FolderItem", "", prefabs);
        // GetComponentInChildren finds the label Text that AddButton put under the item, so the
        // helper can write a folder name onto the button.
        folderItem.gameObject.AddComponent<FolderMetaHelper>().folderText = folderItem.GetComponentInChildren<Text>();
        dialogue.folderPrefabItem = folderItem.gameObject;
        Button fileItem = AddButton<Button>("FileItem", "", prefabs);
        fileItem.gameObject.AddComponent<FileMetaHelper>().fileText = fileItem.GetComponentInChildren<Text>();
        dialogue.filePrefabItem = fileItem.gameObject;
        AddButton<Button>("SaveNPC", "Save NPC", generatorPage).gameObject.AddComponent<SaveNPCButton>().saveWindowPrefab = window;
        // The first Frame runs Start and then Update on everything awake, so the returned screen
        // already shows what those wrote.
        return Frame();
    }

    /// <summary>
    /// Runs one typed command, steps a frame and returns the screen.
    /// </summary>
    public static string Command(string line)
    {
        // The verb is the text before the first space and the argument is everything after it.
        // "click Save NPC" gives "click" and "Save NPC", and a bare "type" gives an empty
        // argument.
        string verb = line.Split(' ')[0];
        string argument = line.Length > verb.Length ? line.Substring(verb.Length + 1) : "";
        if (verb == "space")
        {
            // Input.GetKeyUp sees this release only during the frame stepped at the end of this
            // method, because that step clears it.
            Input.Release(KeyCode.Space);
        }
        else if (verb == "click" || verb == "hover")
        {
            // A pointer does not reach what lies under a CanvasGroup that blocks no raycasts.
            GameObject target = Visible(group => !group.blocksRaycasts).FirstOrDefault(g => g.GetComponent<IPointerClickHandler>() != null && (g.name == argument || g.GetComponentInChildren<Text>()?.text == argument));
            // A target matches by its object name or by the first Text found in or under it. The
            // first match in depth-first order from the roots wins.
            if (target == null)
            {
                Console.WriteLine("nothing to " + verb + " named " + argument);
            }
            else if (verb == "click")
            {
                // Pointer events go straight to the target's handler with an empty
                // PointerEventData, and a hover only enters, never exits.
                target.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
            }
            else
            {
                target.GetComponent<IPointerEnterHandler>().OnPointerEnter(new PointerEventData());
            }
        }
        else if (verb == "type" && SaveDialogue.inst != null)
        {
            SaveDialogue.inst.inputText.text = argument; // the open save window's file name box
        }
        else
        {
            // This branch is reached for any other verb, and for type while SaveDialogue.inst is
            // null.
            Console.WriteLine("unknown command: " + line);
        }
        // Every command steps exactly one frame, even one that found no target or was unknown.
        return Frame();
    }

    private static string Frame()
    {
        PlayerLoop.Step();
        StringBuilder screen = new StringBuilder();
        // The screen hides groups with alpha 0, while clicks hide groups that block no raycasts.
        // Each shown Text prints as "name: text" in depth-first order, and the screen ends with a
        // blank line.
        foreach (GameObject shown in Visible(group => group.alpha == 0))
        {
            Text text = shown.GetComponent<Text>();
            if (text != null)
            {
                screen.AppendLine(shown.name + ": " + text.text);
            }
        }
        return screen.AppendLine().ToString();
    }

    private static IEnumerable<GameObject> Visible(Func<CanvasGroup, bool> hides)
    {
        // The roots are copied first so the walk reads a fixed snapshot of the top objects.
        return GameObject.roots.ToList().SelectMany(root => Visible(root.transform, hides));
    }

    private static IEnumerable<GameObject> Visible(Transform transform, Func<CanvasGroup, bool> hides)
    {
        CanvasGroup group = transform.GetComponent<CanvasGroup>();
        // A hiding group, an inactive object or a destroyed one drops its whole subtree, itself
        // included.
        if (!transform.gameObject.activeInHierarchy || (group != null && hides(group)))
        {
            yield break;
        }
        yield return transform.gameObject;
        foreach (Transform child in transform)
        {
            foreach (GameObject shown in Visible(child, hides))
            {
                yield return shown;
            }
        }
    }

    private static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static Text AddText(string name, GameObject parent)
    {
        return Child(name, parent).AddComponent<Text>();
    }

    private static T AddButton<T>(string name, string label, GameObject parent) where T : Button, new()
    {
        T button = Child(name, parent).AddComponent<T>();
        // The label is a child with the button's own name, so the screen shows a button as its
        // name and label, such as "RollFlaw: Roll flaw". A blank label shows nothing after the
        // colon until something writes to it.
        AddText(name, button.gameObject).text = label;
        return button;
    }
}
