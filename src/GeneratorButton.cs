using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// Bound to the customized button in which NPCGenerator depends
public class GeneratorButton : Button, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Rolltable.RollTableTypes boundType; // set what this button is associated with, so that we know what type of NPC element it should be rolling

    public bool AdvButton; // if we should point to the engine (NPC) instead of ourselves - set in editor
    /// <summary>
    /// Rolls once on start, so each button shows a value without being clicked.
    /// </summary>
    protected override void Start()
    {
		Roll();
    }

    public void Roll() // roll dice on input and curtype
    {
        // AdvButton writes into the NPCGenerator field for the type; otherwise the roll goes only
        // into this button's own label and never into the NPC.
        if (AdvButton) // if we are master NPC button, inform the engine, otherwise change ourselves
        {
            NPCGenerator.inst.UpdateGeneratorElement(boundType);
            return;
        } // else
        GetComponentInChildren<Text>().text = NPCGenerator.inst.GetGeneratedElement(boundType); // there should only ever be one child, we should just return 0
    }

    public override void OnPointerEnter(PointerEventData pointerEventData) // overrides for mouse over, click control events, and more
    {
        base.OnPointerEnter(pointerEventData);
        Engine.inst.SFXBtnOver();
    }

    public override void OnPointerExit(PointerEventData pointerEventData)
    {
        base.OnPointerExit(pointerEventData);
    }

    public override void OnPointerClick(PointerEventData pointerEventData)
    {
        // The base click checks the button and runs the handlers, then the click sound plays.
        base.OnPointerClick(pointerEventData);
        Engine.inst.SFXBtnClk();
    }


}
