using UnityEngine;
using Sirenix.OdinInspector;


public class NPC : SerializedScriptableObject // the NPC serializer - **remains quite flexible** - Due to the fluidity of the Rolltable vs this system where this is just a wrapper, OdinInspector is needed
{
    /// <summary>
    /// Only the five traits are set by UpdateValues, so every saved NPC keeps this default name.
    /// </summary>
    public string myName = "Bob";

    public string flaw;
    public string struggle;
    public string prop;
    public string connection;
    public string hook;

    public void UpdateValues(string newFlaw, string newStruggle, string newProp, string newConnection, string newHook) // auto update NPC elements as needed
    {
        flaw = newFlaw; struggle = newStruggle; prop = newProp; connection = newConnection; hook = newHook;
    }
}
