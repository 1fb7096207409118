using System.Collections.Generic;
using UnityEngine;
using System.Linq; // LINQ for easy control
using Sirenix.Utilities;

public class Engine : MonoBehaviour // this singleton houses core application specific functions and references, and is the gateway to saving and generator data
{
    public static Engine inst;
    public NPC curNPC; // current NPC preset is stored here


    public AudioSource sfx;
    public AudioClip buttonOver;
    public AudioClip buttonClick;

    public List<Rolltable> rtMaster = new List<Rolltable>(); // this is the master reference that the game uses to find rolltables
    private void Awake()
    {
        inst = this;
        // Made in Awake so curNPC exists before any Start rolls or saves.
        curNPC = ScriptableObject.CreateInstance<NPC>(); // spin up the current NPC preset in runtime
        Startup();
    }

    private void Startup() // this is for any bootup procedures
    {
        Debug.Log(":: ENGINE :: Beginning Startup Procedures...");
        InitRTDB();
    }

    private void InitRTDB() // set up the initial Rolltable database from the files within the game
    {
        Debug.Log(":: ENGINE :: Initializing Rolltable Database...");
        // This first load only logs the table names; the list is filled by the second load below.
        foreach (Rolltable j in Resources.LoadAll<Rolltable>("Rolltables").ToImmutableList())
        {
            Debug.Log(string.Format("... Adding {0} to RT database...", j.pubName));
        }
        // Only assets under a Resources/Rolltables folder are found. The list is filled in Awake,
        // so rolls made in Start already see the tables.
        rtMaster.AddRange(Resources.LoadAll<Rolltable>("Rolltables")); // Rolltables must be **in** Resources/Rolltables to work. No queries will be done outside of /Rolltables.
        Debug.Log(string.Format(":: ENGINE :: RTDB initialized with {0} entries.", rtMaster.Count));
    }

    public void SFXBtnOver() // helpers to make button sound less cluncky
    {
        sfx.PlayOneShot(buttonOver);
    }

    public void SFXBtnClk()
    {
        sfx.PlayOneShot(buttonClick);
    }

}
