/*
 * Drives the program as a user would, through Program.Build and Program.Command, and checks both
 * the printed screen and the state left on the Engine and NPCGenerator singletons. Most tests
 * rebuild the scene and then replace Engine.inst.rtMaster with tables whose rolls are known in
 * advance, so exact trait texts can be asserted. Capture sends standard output and error into one
 * string, so logs, sounds and screens can be searched together.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] // the start's objects are Unity singletons

public class GeneratorTests
{
    /// <summary>
    /// Runs the start's code and returns what it printed to standard output and error.
    /// </summary>
    internal static string Capture(Action action)
    {
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetError(printed);
        action();
        return printed.ToString();
    }

    private static Rolltable.RolltableEntry Entry(string text, string pull1 = null, string pull2 = null)
    {
        return new Rolltable.RolltableEntry { text = text, additionalPullFromTable1 = pull1, additionalPullFromTable2 = pull2 };
    }

    private static Rolltable Table(Rolltable.RollTableTypes type, string pubName, params Rolltable.RolltableEntry[] entries)
    {
        Rolltable table = ScriptableObject.CreateInstance<Rolltable>();
        table.myType = type;
        table.pubName = pubName;
        table.entries.AddRange(entries);
        return table;
    }

    /// <summary>
    /// One table a type, whose one entry is the type's name; the five traits pull "Detail" from the Detail table.
    /// </summary>
    private static void UseKnownTables()
    {
        Engine.inst.rtMaster.Clear();
        foreach (Rolltable.RollTableTypes type in Enum.GetValues<Rolltable.RollTableTypes>())
        {
            // Every trait's one entry pulls once from the table named Detail, so a Flaw roll gives
            // "Flaw" plus "Detail", that is "FlawDetail". Detail itself pulls nothing, which ends
            // the chain.
            Engine.inst.rtMaster.Add(Table(type, type.ToString(), Entry(type.ToString(), type == Rolltable.RollTableTypes.Detail ? null : "Detail")));
        }
    }

    private static string[] Traits()
    {
        NPCGenerator generator = NPCGenerator.inst;
        return new[] { generator.flawVal.text, generator.struggleVal.text, generator.propVal.text, generator.connectionVal.text, generator.hookVal.text };
    }

    [Fact]
    public void StartLoadsEveryTableAndShowsARollOfEachTrait()
    {
        string printed = Capture(() => Console.Write(Program.Build()));

        // Each file under Resources/Rolltables loads as one table, so the file count is the
        // expected table count.
        int files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Rolltables")).Length;
        Assert.Contains("RTDB initialized with " + files + " entries.", printed);
        Assert.Equal(files, Engine.inst.rtMaster.Count);
        Assert.Matches(":: FLAW [A-Z]", printed);
        foreach (Rolltable table in Engine.inst.rtMaster)
        {
            Assert.Contains("... Adding " + table.pubName + " to RT database...", printed);
            if (table.myType != Rolltable.RollTableTypes.Detail)
            {
                string shown = NPCGenerator.inst.ConvertFromTypeToTarget(table.myType).text;
                // StartsWith is used because pulls may append text after the chosen entry.
                Assert.Contains(table.entries, entry => shown.StartsWith(entry.text));
                Assert.Contains(table.myType + ": " + shown, printed);
            }
        }
    }

    [Fact]
    public void SpaceRerollsEveryTraitIntoTheCurrentNpc()
    {
        Capture(() => Program.Build());
        UseKnownTables();

        string screen = Capture(() => Console.Write(Program.Command("space")));

        string[] rolled = { "FlawDetail", "StruggleDetail", "PropDetail", "ConnectionDetail", "HookDetail" };
        Assert.Equal(rolled, Traits());
        Assert.Contains("Hook: HookDetail", screen);
        NPC npc = Engine.inst.curNPC;
        Assert.Equal(rolled, new[] { npc.flaw, npc.struggle, npc.prop, npc.connection, npc.hook });
        Assert.Equal("Bob", npc.myName);
    }

    [Fact]
    public void GeneratorButtonsRollOnlyTheirOwnTraitAndSound()
    {
        Capture(() => Program.Build());
        string[] before = Traits();
        UseKnownTables();

        // A hover plays the over sound and a click plays the click sound, both through the
        // engine's AudioSource, which prints them.
        Assert.Contains("PlayOneShot: buttonOver", Capture(() => Program.Command("hover RollStruggle")));
        Assert.Contains("PlayOneShot: buttonClick", Capture(() => Program.Command("click RollStruggle")));
        before[1] = "StruggleDetail";
        Assert.Equal(before, Traits());
        Assert.Equal("StruggleDetail", Engine.inst.curNPC.struggle);

        // FlawIdea writes its roll on its own label, so the five trait texts stay as they were
        // after the Struggle roll.
        Assert.Contains("FlawIdea: FlawDetail", Capture(() => Console.Write(Program.Command("click FlawIdea"))));
        Assert.Equal(before, Traits());
    }

    [Fact]
    public void MenuSwitchesPagesAndAHiddenPageTakesNoClick()
    {
        Capture(() => Program.Build());
        UseKnownTables();

        string about = Program.Command("click About");
        Assert.Contains("Website: Website", about);
        Assert.DoesNotContain("Roll flaw", about);
        // With the about page shown, the generator page is expected to block no raycasts, so this
        // click finds no target and the flaw text is not the known roll.
        Capture(() => Program.Command("click RollFlaw"));
        Assert.NotEqual("FlawDetail", NPCGenerator.inst.flawVal.text);
        Assert.Contains("OpenURL: https://example.com/npc-generator", Capture(() => Program.Command("click Website")));

        string generator = Program.Command("click Generator");
        Assert.Contains("Roll flaw", generator);
        Assert.DoesNotContain("Website", generator);
    }

    [Fact]
    public void QuitButtonEndsTheProgram()
    {
        // Main reads this input. The Quit click sets running to false, so the loop stops before
        // reading "click About" and the about page is never shown.
        Console.SetIn(new StringReader("click Quit\nclick About\n"));

        Assert.DoesNotContain("Website", Capture(Program.Main));
    }

    [Fact]
    public void RollsOfMissingTablesGiveNothingAndPullsAppendInOrder()
    {
        Capture(() => Program.Build());
        // With no Prop tables left, a Prop roll has nothing to pick from, and the tables named One
        // and Two serve as pull targets.
        Engine.inst.rtMaster.RemoveAll(table => table.myType == Rolltable.RollTableTypes.Prop);
        Engine.inst.rtMaster.Add(Table(Rolltable.RollTableTypes.Detail, "One", Entry("1")));
        Engine.inst.rtMaster.Add(Table(Rolltable.RollTableTypes.Detail, "Two", Entry("2")));
        NPCGenerator generator = NPCGenerator.inst;

        // Pulls append in order: "a" plus One's "1" plus Two's "2" gives "a12". An empty or null
        // pull name adds nothing.
        Assert.Equal("a12", generator.EvalEntry(Entry("a", "One", "Two")));
        Assert.Equal("a", generator.EvalEntry(Entry("a", "", null)));
        string printed = Capture(() =>
        {
            Assert.Equal("", generator.GetEntryFromTable(Rolltable.RollTableTypes.Prop));
            // A pull from an unknown table name logs and adds nothing, so only Two's "2" follows
            // "a".
            Assert.Equal("a2", generator.EvalEntry(Entry("a", "Missing", "Two")));
        });
        Assert.Contains("No tables of type Prop found", printed);
        Assert.Contains("No tables of name Missing found", printed);
    }
}
