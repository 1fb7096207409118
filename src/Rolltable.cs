using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;


[CreateAssetMenu(fileName = "New Rolltable", menuName = "NPC/Rolltable", order = 0)]
public class Rolltable : SerializedScriptableObject // this is a rolltable flexible container. Type it, feed it, fill it - it gives tons of control to the NPCGenerator
{
    /// <summary>
    /// This is the name that additionalPullFromTable1 and additionalPullFromTable2 refer to, not
    /// the asset file name.
    /// </summary>
    public string pubName; // this is the relative filename that SHOULD be cross checked in a rolltable if there are any recursive evaluations
    public enum RollTableTypes // tell NPCGenerator what type of data to expect
    {
        /// <summary>
        /// Detail has no screen field, so Detail tables are only reached by name through chained
        /// pulls.
        /// </summary>
        Detail,
        Flaw,
        Struggle,
        Connection,
        Prop,
        Hook
    }

    public RollTableTypes myType; // assign the type of table this is in editor

    [System.Serializable]
    public struct RolltableEntry // store the actual string data and extra data for recursion requests to other tables
    {
        public string text;
        [Space(12)]
        public string additionalPullFromTable1; // recursive evaluations here

        [Space(12)]
        public string additionalPullFromTable2; // optional alternate recursive evaluation
    }

    public List<RolltableEntry> entries = new List<RolltableEntry>(); // the actual table data

    public void CreateNewEntry() // tell the editor to create an entry in this.entries
    {
        entries.Add(new RolltableEntry());
    }

}
