/*
 * Exercises the save window end to end. XDG_DATA_HOME is pointed at a fresh temporary folder so
 * Application.persistentDataPath lands inside it, a sub folder and a file are seeded there, and an
 * NPC is rolled with space. The test then browses by clicking folder and file items, tries saves
 * that must write nothing, saves as hero and reads the JSON back.
 */
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SaveWindowBrowsesAndSavesTheRolledNpc()
    {
        string home = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
        string folder = Application.persistentDataPath;
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "keep");
        GeneratorTests.Capture(() => Program.Build());
        GeneratorTests.Capture(() => Program.Command("space"));
        NPC rolled = Engine.inst.curNPC;

        string opened = Program.Command("click Save NPC");
        Assert.Contains("Path: " + folder + "\nFolderItem: sub\nFileItem: notes.txt\n", opened);
        Assert.Contains("FolderItem: ../", Program.Command("click sub"));
        Assert.Contains("Path: " + folder + "/\n", Program.Command("click ../"));
        Assert.Contains("Path: " + home + "/\n", Program.Command("click Up"));
        Program.Command("click NPCGenerator");

        Program.Command("click notes.txt");
        Program.Command("click Save");
        Program.Command("type");
        // The two saves before a name is typed must leave the folder at its two seeded entries,
        // with notes.txt unchanged.
        Program.Command("click Save");
        Assert.Equal("keep", File.ReadAllText(Path.Combine(folder, "notes.txt")));
        Assert.Equal(2, Directory.GetFileSystemEntries(folder).Length);
        Program.Command("type hero");
        Program.Command("click Save");
        NPC saved = JsonSerializer.Deserialize<NPC>(File.ReadAllText(Path.Combine(folder, "hero.npc")), new JsonSerializerOptions { IncludeFields = true });
        Assert.Equal(new[] { "Bob", rolled.flaw, rolled.struggle, rolled.prop, rolled.connection, rolled.hook }, new[] { saved.myName, saved.flaw, saved.struggle, saved.prop, saved.connection, saved.hook });

        Assert.DoesNotContain("Item", Program.Command("click Close"));
        // Reopening is expected to give the first screen again, with hero.npc now listed between
        // sub and notes.txt.
        Assert.Equal(opened.Replace("FolderItem: sub\n", "FolderItem: sub\nFileItem: hero.npc\n"), Program.Command("click Save NPC"));
        Directory.Delete(home, true);
    }
}
