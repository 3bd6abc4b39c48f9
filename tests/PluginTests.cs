using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using LSPD_First_Response.Mod.API;
using Xunit;

// The host's stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    /// <summary>Runs the example host, which loads the plug-in, and returns what was printed.</summary>
    private static string Run(params string[] args)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // Main returns 1 for an unknown callout or an action other than accept or decline, so
        // asserting 0 fails on a usage error before any output is checked. The finally puts the
        // real console back even when that assertion fails.
        try { Assert.Equal(0, Program.Main(args)); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// The output must hold at least one tick line; with none, LastIndexOf gives -1 and Substring
    /// throws.
    /// </summary>
    private static string LastTick(string output) => output.Substring(output.LastIndexOf("== tick: "));

    [Fact]
    public void GoingOnDutyRegistersTheNineCalloutsAndGoingOffRegistersNone()
    {
        new APIExample.Main().Initialize();

        // Going off duty clears the static RegisteredCallouts list, which also drops anything
        // registered by earlier tests.
        Functions.SetOnDuty(false);
        Assert.Empty(Functions.RegisteredCallouts);

        Functions.SetOnDuty(true);
        // Assert.Equal compares the sequences element by element, so the registration order
        // matters as well as the names.
        Assert.Equal(new[] { "RobberySuspect", "HitandRun", "StolenCar", "VehicleDamage", "BrokenDownVehicle", "OfficerHelp", "UnconsciousPerson", "DrugOD", "LewdConduct" },
            Functions.RegisteredCallouts.Select(type => type.Name));
    }

    [Theory]
    [InlineData("RobberySuspect", "211 Just Occured", "Ped g_m_y_strpunk_02 route enabled, colour #FF0000", "Ped g_m_y_strpunk_02 added to the pursuit")]
    [InlineData("HitandRun", "Hit and Run", "Ped a_f_m_fatwhite_01 route enabled, colour #FF0000", "Ped a_f_m_fatwhite_01 added to the pursuit", "Backup requested: AirUnit, Pursuit", "Fiber waits 5000 ms\nNotification: Air Unit is Responding")]
    [InlineData("StolenCar", "Stolen Vehicle", "Blip on Vehicle ", "Ped g_m_m_mexboss_02 added to the pursuit")]
    [InlineData("VehicleDamage", "Malicious Vehicle Damage", "route enabled, colour #FFA500", "deformed at", "windscreen detached", "engine health set to 100")]
    [InlineData("BrokenDownVehicle", "Vehicle on Fire", "route enabled, colour #FF8000", "explodes, instantly: True")]
    [InlineData("OfficerHelp", "Officer Needs Help", "Ped s_m_y_cop_01 route enabled, colour #00FF00", "Backup requested: LocalUnit, SuspectTransporter",
        "Native TASK_COMBAT_PED(Ped s_m_y_cop_01, Ped g_f_y_vagos_01, 0, 1)", "Native TASK_COMBAT_PED(Ped g_f_y_vagos_01, Ped s_m_y_cop_01, 0, 1)")]
    [InlineData("UnconsciousPerson", "Ambulance Traffic: Unconscious Person", "route enabled, colour #FFA500", "Subtitle for 5000 ms: Ambulance Has Been Dispatched", "Backup requested: AmbulanceTeam, Code3")]
    [InlineData("DrugOD", "Possible Drug Overdose", "route enabled, colour #FFA500", "Fiber waits 5000 ms\nPed ig_taocheng plays animation misschinese2_crystalmazemcs1_cs/dance_loop_tao, blend-in 8, Loop")]
    [InlineData("LewdConduct", "Lewd Conduct", "route enabled, colour #FFA500", "Notification: PR Reports Suspect is Urinating in the Street", "Ped a_m_m_trampbeac_01 plays animation misscarsteal2peeing/peeing_loop, blend-in 8, Loop")]
    public void EachCalloutIsOfferedDoesItsPartOnAcceptAndStopsWithCode4OnEnd(string callout, string message, params string[] onAccept)
    {
        // A plain tick first: no callout closes itself while its scene is still there.
        string output = Run(callout, "accept", "-", "End").Replace("\r", "");

        // The text before the first tick is what the offer and OnCalloutAccepted printed.
        string accepted = output.Substring(0, output.IndexOf("== tick: "));
        Assert.Contains("== offered: " + message + " at ", accepted);
        // Fragments holding "\n" match only because the "\r" of each line ending was removed
        // above.
        foreach (string line in onAccept) { Assert.Contains(line, accepted); }
        // "End" is the last tick, so the stop and the CODE_4 audio must both appear in that tick's
        // output.
        Assert.Contains("Current callout stopped", LastTick(output));
        Assert.Contains("Scanner audio: CODE_4", LastTick(output));
        Assert.EndsWith("== callout ended: True\n", output);
    }

    [Theory]
    [InlineData("RobberySuspect", "LocalUnit, SuspectTransporter")]
    [InlineData("HitandRun", "LocalUnit, SuspectTransporter")]
    [InlineData("StolenCar", "LocalUnit, SuspectTransporter")]
    [InlineData("BrokenDownVehicle", "FireDepartment, Code3")]
    [InlineData("OfficerHelp", "LocalUnit, SuspectTransporter")]
    [InlineData("DrugOD", "LocalUnit, SuspectTransporter")]
    [InlineData("LewdConduct", "LocalUnit, SuspectTransporter")]
    public void NumPad9RequestsTheCalloutsOwnBackup(string callout, string backup)
    {
        // A single NumPad9 tick is given, so the backup request must be printed during that tick.
        Assert.Contains("Backup requested: " + backup, LastTick(Run(callout, "accept", "NumPad9")));
    }

    [Theory]
    [InlineData("RobberySuspect", "-", "arrest")]
    [InlineData("HitandRun", "-", "arrest")]
    [InlineData("StolenCar", "-", "arrest")]
    public void TheCalloutEndsInTheTickItsPursuitStopsRunning(string callout, params string[] ticks)
    {
        string lastTick = LastTick(Run(new[] { callout, "accept" }.Concat(ticks).ToArray()));

        // The host stops feeding ticks once HasEnded is true. If the last printed tick is the
        // final one, the callout did not end on an earlier tick. For "arrest", the suspects are
        // arrested before Process runs, so the pursuit stops running within that same Process
        // call.
        Assert.StartsWith("== tick: " + ticks.Last(), lastTick);
        Assert.Contains($"Callout {callout} ended", lastTick);
        Assert.Contains(" dismissed", lastTick);
    }

    [Theory]
    [InlineData("RobberySuspect")]
    [InlineData("HitandRun")]
    [InlineData("StolenCar")]
    [InlineData("VehicleDamage")]
    [InlineData("BrokenDownVehicle")]
    [InlineData("OfficerHelp")]
    [InlineData("UnconsciousPerson")]
    [InlineData("DrugOD")]
    [InlineData("LewdConduct")]
    public void DecliningDeletesWhatWasSpawnedThoughNoBlipWasAttached(string callout)
    {
        string output = Run(callout, "decline");

        // Only the public Ped and Vehicle constructors print " spawned at ". The player's ped,
        // built through the internal constructor, is not counted.
        int spawned = Regex.Matches(output, " spawned at ").Count;
        Assert.NotEqual(0, spawned);
        // Blip deletions would also match " deleted". With no blip attached, each match comes from
        // a spawned entity, and the two counts must be equal.
        Assert.Equal(spawned, Regex.Matches(output, " deleted").Count);
    }
}
