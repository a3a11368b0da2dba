using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Fungus;
using GALLAVEL.Localization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: one persistentDataPath for the test process (the game keeps paths built
/// from it in static fields), emptied before each test; the engine stand-in reset; the game's own
/// clear-progress path (OptionsHandler) run; and the lazily loaded statics that path leaves
/// dropped, so that each test starts from a new player.
/// </summary>
public abstract class GameTest
{
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        StandIn.Reset();
        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
        Directory.CreateDirectory(DataPath);
        Drop(typeof(PartyManager), "s_party");
        Drop(typeof(DataGathering), "s_data");
        Drop(typeof(LevelManager), "_chosen");
        Drop(typeof(LevelManager), "_activeWorld");
        Drop(typeof(XpAcumulator), "m_candidate");
        Drop(typeof(XpAcumulator), "m_acc");
        Drop(typeof(RosettaStone), "_currentCulture");
        Drop(typeof(WorldScreenData), "_worlds");
        Drop(typeof(WorldScreenData), "_dict");
        Drop(typeof(LeaderboardManager), "s_initialized");
        Drop(typeof(GogLeaderboardRetrieveListener), "_instance");
        Drop(typeof(GogFriendListListener), "_instance");
        Drop(typeof(GogLeaderboardListener), "_instance");
        Drop(typeof(SayDialog), "activeSayDialog");

        Cutscenes.SKIP = false;
        TimeCounter.Clear();
        PersistencyAdapter.Current.DeleteAll();
        PartyManager.ClearProgress();
        QuestSystem.ClearProgress();
        Backpack.Instance.ClearProgress();
        HatManager.Reload();
        ValhallaManager.ClearProgress();
        WorldScreenData.Clear();
        DialogService.m_dialogs.Clear();
        QuestSystem.ReloadResources();
        ((IList)typeof(QuestUpdater).GetField("_dialogs", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }

    /// <summary>Sets a static field of the game back to null, so the game loads it again when asked.</summary>
    protected static void Drop(Type type, string field)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, null);
    }

    /// <summary>Sets a serialized field as the scene sets it.</summary>
    protected static void Set(object target, string field, object value)
    {
        FieldOf(target, field).SetValue(target, value);
    }

    protected static object Field(object target, string field)
    {
        return FieldOf(target, field).GetValue(target);
    }

    protected static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
    }

    private static FieldInfo FieldOf(object target, string field)
    {
        Type type = target.GetType();
        while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null)
        {
            type = type.BaseType;
        }
        return type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
    }

    /// <summary>Runs frames of the engine stand-in, as the host does.</summary>
    protected static void Frames(int count)
    {
        Program.RunFrames(count);
    }
}
