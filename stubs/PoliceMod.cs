// Stand-in of the police mod's API (namespaces LSPD_First_Response.*), which can't be had here: plain and
// in memory, with only the members that the plug-in calls, plus the few that a host needs to change duty,
// read the registered callouts, arrest suspects and see a callout end. Each action is printed as one line.
using System;
using System.Collections.Generic;
using System.Linq;
using LSPD_First_Response.Mod.API;
using LSPD_First_Response.Mod.Callouts;
using Rage;

namespace LSPD_First_Response
{
    public enum EBackupResponseType { SuspectTransporter, Code3, Pursuit }

    public enum EBackupUnitType { LocalUnit, AirUnit, FireDepartment, AmbulanceTeam }
}

namespace LSPD_First_Response.Engine.Scripting.Entities
{
    /// <summary>Placed here, where every callout that asks for backup reaches it through its usings.</summary>
    public static class BackupManager
    {
        public static void RequestBackup(Vector3 position, EBackupResponseType responseType, EBackupUnitType unitType) => Console.WriteLine($"Backup requested: {unitType}, {responseType}, to {position}");
    }
}

namespace LSPD_First_Response.Engine.Scripting
{
    /// <summary>Empty: LewdConduct only imports this namespace, and a using needs a type in it to compile.</summary>
    public static class ScriptingNamespace { }
}

namespace LSPD_First_Response.Extensions
{
    /// <summary>A script hook type placed here, where both callouts that play animations reach it through their usings.</summary>
    [Flags]
    public enum AnimationFlags { Loop = 1 }
}

namespace LSPD_First_Response.Mod.API
{
    public abstract class Plugin
    {
        public abstract void Initialize();

        public abstract void Finally();
    }

    /// <summary>A pursuit, with the peds added to it.</summary>
    public class LHandle
    {
        internal readonly List<Ped> Peds = new List<Ped>();
    }

    public static class Functions
    {
        public delegate void OnDutyStateChangedEventHandler(bool onDuty);

        public static event OnDutyStateChangedEventHandler OnOnDutyStateChanged;

        private static readonly List<LHandle> pursuits = new List<LHandle>();

        /// <summary>The accepted callout that has not ended yet.</summary>
        internal static Callout RunningCallout;

        /// <summary>The callouts the mod may offer; it forgets them when the player goes off duty.</summary>
        public static List<Type> RegisteredCallouts { get; } = new List<Type>();

        /// <summary>The host's side: the player goes on or off duty.</summary>
        public static void SetOnDuty(bool onDuty)
        {
            if (!onDuty) { RegisteredCallouts.Clear(); }
            Console.WriteLine("On duty: " + onDuty);
            OnOnDutyStateChanged?.Invoke(onDuty);
        }

        public static void RegisterCallout(Type calloutType)
        {
            if (RegisteredCallouts.Contains(calloutType)) { return; }
            RegisteredCallouts.Add(calloutType);
            Console.WriteLine("Callout registered: " + calloutType.Name);
        }

        public static void PlayScannerAudio(string sounds) => Console.WriteLine("Scanner audio: " + sounds);

        public static void PlayScannerAudioUsingPosition(string sounds, Vector3 position) => Console.WriteLine($"Scanner audio at {position}: {sounds}");

        public static LHandle CreatePursuit()
        {
            var pursuit = new LHandle();
            pursuits.Add(pursuit);
            Console.WriteLine("Pursuit created");
            return pursuit;
        }

        public static void AddPedToPursuit(LHandle pursuit, Ped ped)
        {
            pursuit.Peds.Add(ped);
            Console.WriteLine($"{ped} added to the pursuit");
        }

        private static bool AtLarge(Ped ped) => ped.Exists() && !ped.IsDead && !ped.IsArrested;

        public static bool IsPursuitStillRunning(LHandle pursuit) => pursuit.Peds.Any(AtLarge);

        /// <summary>The host's side: the player arrests every suspect still at large in a pursuit.</summary>
        public static void ArrestPursuitSuspects()
        {
            foreach (Ped ped in pursuits.SelectMany(pursuit => pursuit.Peds).Where(AtLarge).ToList())
            {
                ped.IsArrested = true;
                Console.WriteLine(ped + " arrested");
            }
        }

        public static void StopCurrentCallout()
        {
            Console.WriteLine("Current callout stopped");
            RunningCallout?.End();
        }
    }
}

namespace LSPD_First_Response.Mod.Callouts
{
    public enum CalloutProbability { Medium, High, VeryHigh, Always }

    [AttributeUsage(AttributeTargets.Class)]
    public class CalloutInfoAttribute : Attribute
    {
        public CalloutInfoAttribute(string name, CalloutProbability probability) { }
    }

    public abstract class Callout
    {
        private float minimumDistance;
        private Vector3 minimumDistanceFrom;

        public string CalloutMessage { get; set; }

        public Vector3 CalloutPosition { get; set; }

        /// <summary>For the host: true once End() has run, after which it calls no more Process().</summary>
        public bool HasEnded { get; private set; }

        /// <summary>Not offered while the player is nearer than the minimum distance.</summary>
        public virtual bool OnBeforeCalloutDisplayed() => Game.LocalPlayer.Character.Position.DistanceTo(minimumDistanceFrom) >= minimumDistance;

        public virtual bool OnCalloutAccepted()
        {
            Functions.RunningCallout = this;
            Console.WriteLine($"Callout {GetType().Name} accepted");
            return true;
        }

        public virtual void OnCalloutNotAccepted() => Console.WriteLine($"Callout {GetType().Name} not accepted");

        public virtual void Process() { }

        public virtual void End()
        {
            HasEnded = true;
            if (Functions.RunningCallout == this) { Functions.RunningCallout = null; }
            Console.WriteLine($"Callout {GetType().Name} ended");
        }

        protected void ShowCalloutAreaBlipBeforeAccepting(Vector3 position, float radius) => Console.WriteLine($"Area blip at {position}, radius {radius}");

        protected void AddMinimumDistanceCheck(float distance, Vector3 position)
        {
            minimumDistance = distance;
            minimumDistanceFrom = position;
        }
    }
}
