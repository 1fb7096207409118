using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NPCGenerator : MonoBehaviour // the central API to call all npc related functions - entry generation, NPC updates and saving
{

    public Text flawVal;
    public Text struggleVal;
    public Text propVal;
    public Text connectionVal;
    public Text hookVal;

    public static NPCGenerator inst;

    private void Awake()
    {
        inst = this;
    }

    public void Start()
    {
        // boot debug info
        Debug.Log("NPCGenerator Test Print :: (Attempting to obtain random flaw) :: FLAW "+GetEntryFromTable(Rolltable.RollTableTypes.Flaw));
    }


    public void UpdateAllEntries() // update all NPC info with new entries and then update the engine-level npc
    {
        UpdateGeneratorElement(Rolltable.RollTableTypes.Flaw);
        UpdateGeneratorElement(Rolltable.RollTableTypes.Struggle);
        UpdateGeneratorElement(Rolltable.RollTableTypes.Prop);
        UpdateGeneratorElement(Rolltable.RollTableTypes.Connection);
        UpdateGeneratorElement(Rolltable.RollTableTypes.Hook);
        // The screen fields are written first, then copied into the NPC, so the saved NPC matches
        // what is shown.
        UpdateEngineNPC();
    }

    private void UpdateEngineNPC() // update engine with new NPC info
    {
        Engine.inst.curNPC.UpdateValues(flawVal.text, struggleVal.text, propVal.text, connectionVal.text, hookVal.text); // pass paramaters for new NPC
    }

    public string GetGeneratedElement(Rolltable.RollTableTypes type) // return an entry of the type requested
    {
        return GetEntryFromTable(type);
    }

    public void UpdateGeneratorElement(Rolltable.RollTableTypes type) // update a specific generator state with a new rolled element
    {

        // ConvertFromTypeToTarget returns null for Detail, so rolling that type here throws.
        ConvertFromTypeToTarget(type).text = GetEntryFromTable(type);
        UpdateEngineNPC(); // keep the engine's NPC in step with the screen, so a single reroll is saved too
    }

    public string GetEntryFromTable(Rolltable.RollTableTypes rt) // return an entry of the type requested
    {
        string result = "";
        List<Rolltable> potential = new List<Rolltable>();// we define all tables of the target type as potential here

        // Every call scans the whole list; tables are matched by type, not by name.
        foreach (Rolltable rl in Engine.inst.rtMaster) // an easy way to do this with LINQ
        {
            if (rl.myType == rt)
            {
                potential.Add(rl);
            }
        }

        if (potential.Count > 1) // if we found multiple
        {
            // Each table of the type is equally likely, whatever its size: with tables of 2 and 8
            // entries, one entry in the small table comes up 1 in 4.
            int randomtableInt = Random.Range(0, potential.Count);
            // An empty entries list gives Random.Range(0, 0) == 0 and the index throws.
            result = EvalEntry(potential[randomtableInt].entries[Random.Range(0, potential[randomtableInt].entries.Count)]); // pick an entry!
        }
        else if (potential.Count == 1) // if only 1 is found, skip the weight check
        {
            result = EvalEntry(potential[0].entries[Random.Range(0, potential[0].entries.Count)]); // pick an entry
        }
        else if (potential.Count <= 0)// if we found no tables, log an error
        {
            Debug.LogError("NPCGenerator :: ERROR! No tables of type " + rt.ToString() + " found. Returning empty string.");
        }
        return result;
    }

    /// <summary>
    /// Chained pulls land here; the name must match pubName exactly, case included.
    /// </summary>
    public string GetEntryFromTable(string TargetTable) // return an entry of the table requested
    {
        string result = "";
        List<Rolltable> potential = new List<Rolltable>();// we define all tables of the target type as potential here

        foreach (Rolltable rl in Engine.inst.rtMaster) // an easy way to do this with LINQ
        {
            // Matches on pubName, not the asset file name, so two tables with the same pubName are
            // both candidates.
            if (rl.pubName == TargetTable)
            {
                potential.Add(rl);
            }
        }

        if (potential.Count > 1) // if we found multiple
        {
            int randomtableInt = Random.Range(0, potential.Count);
            result = EvalEntry(potential[randomtableInt].entries[Random.Range(0, potential[randomtableInt].entries.Count)]); // pick an entry
        }
        else if (potential.Count == 1) // if only 1 is found, skip the weight check
        {
            result = EvalEntry(potential[0].entries[Random.Range(0, potential[0].entries.Count)]); // pick an entry
        }
        else if (potential.Count <= 0)// if we found no tables, log an error
        {
            Debug.LogError("NPCGenerator :: ERROR! No tables of name " + TargetTable + " found. Returning empty string.");
        }
        return result;
    }

    public string EvalEntry(Rolltable.RolltableEntry entry) // convert a given RolltableEntry to its text, checking for any recursive pulls from other tables
    {
        // Pulled text is joined straight after, with no space, so a separator has to be in the
        // table text itself.
        string result = entry.text; // default val

        // Each pull can itself chain further; a table that leads back to itself recurses until the
        // stack runs out.
        if (entry.additionalPullFromTable1 != "" && entry.additionalPullFromTable1 != null) // if this entry has a request to pull from another table
        {
            Debug.Log(entry.text + " requesting additional information from table "+ entry.additionalPullFromTable1);
            result += entry.additionalPullFromTable1 != "" ? GetEntryFromTable(entry.additionalPullFromTable1) : ""; // request and insert the additional text data

        }
        if (entry.additionalPullFromTable2 != "" && entry.additionalPullFromTable2 != null) // if this entry has a request to pull from another table
        {
            Debug.Log(entry.text + " requesting additional information from table " + entry.additionalPullFromTable2);
            result += entry.additionalPullFromTable2 != "" ? GetEntryFromTable(entry.additionalPullFromTable2) : ""; // request and insert the additional text data

        }
        return result;

    }

    /// <summary>
    /// Detail has no on-screen field and falls to the null default.
    /// </summary>
    public Text ConvertFromTypeToTarget (Rolltable.RollTableTypes type) // given an enum type, return the build matching UI text object 
    {
        switch (type)
        {
            case Rolltable.RollTableTypes.Flaw:
                return flawVal;
            case Rolltable.RollTableTypes.Struggle:
                return struggleVal;
            case Rolltable.RollTableTypes.Connection:
                return connectionVal;
            case Rolltable.RollTableTypes.Prop:
                return propVal;
            case Rolltable.RollTableTypes.Hook:
                return hookVal;
            default:
                return null;
                // end - no special return
        }
    }
    private void Update()
    {
        // GetKeyUp fires once per release, so holding the key rolls only once.
        if (Input.GetKeyUp(KeyCode.Space)) // allow space bar to roll
        {
            UpdateAllEntries();
        }
    }
}
