/*
 * Sets up a hit-and-run scene near the player: a dead pedestrian, plus a suspect in a randomly
 * chosen car at the same street point. Once the callout is accepted, the suspect is put into a new
 * pursuit and an air unit is requested. Process watches that pursuit and ends the callout when it
 * is over. Victim, Suspect, suspectCar, both blips and the pursuit handle are created in
 * OnBeforeCalloutDisplayed or OnCalloutAccepted. They are released in OnCalloutNotAccepted or End,
 * so those methods rely on that order of calls.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Drawing;
using LSPD_First_Response;
using LSPD_First_Response.Mod.API;
using Rage;
using LSPD_First_Response.Mod.Callouts;
using LSPD_First_Response.Engine.Scripting.Entities;

namespace APIExample.Callouts
{
    [CalloutInfo("Hit and Run", CalloutProbability.Medium)]
    public class HitandRun : Callout
    {   
        private Ped Victim;
        private Ped Suspect;
        private Vector3 SpawnPoint;
        private Blip myBlip1;
        private Blip myBlip2;
        /// <summary>
        /// Seven names, so Random.Next(7) gives an index from 0 to 6.
        /// </summary>
        private List<string> suspectModels = new List<string>() { "Oracle", "Sultan", "Adder", "Sandking", "Bullet", "Cavalcade", "Peyote" };
        private LHandle pursuit;
        private Vehicle suspectCar;

        public override bool OnBeforeCalloutDisplayed()
        {
            SpawnPoint = World.GetNextPositionOnStreet(Game.LocalPlayer.Character.Position.Around(300f));
            // The victim and the suspect spawn on the same street point; 3f and 0f are their
            // headings.
            Victim = new Ped("a_m_m_polynesian_01", SpawnPoint, 3f);
            Suspect = new Ped("a_f_m_fatwhite_01", SpawnPoint, 0f);
            string suspectModel = suspectModels[new Random().Next(suspectModels.Count)];
            suspectCar = new Vehicle(suspectModel, SpawnPoint);
            // If any of the three entities failed to spawn, the ones that did are deleted before
            // returning false, so a dropped callout leaves nothing in the world.
            if (!Victim.Exists() || !Suspect.Exists() || !suspectCar.Exists())
            {
                if (Victim.Exists()) { Victim.Delete(); }
                if (Suspect.Exists()) { Suspect.Delete(); }
                if (suspectCar.Exists()) { suspectCar.Delete(); }
                return false;
            }
            // Setting health to 0 kills the victim, leaving a body at the scene.
            Victim.Health = 0;
            // Seat -1 is the driver's seat, so the suspect is behind the wheel.
            Suspect.WarpIntoVehicle(suspectCar, -1);

            ShowCalloutAreaBlipBeforeAccepting(SpawnPoint, 15f);
            // The distance check uses the suspect's position after the warp into the car.
            AddMinimumDistanceCheck(5f, Suspect.Position);
            CalloutMessage = "Hit and Run";
            CalloutPosition = SpawnPoint;

            Functions.PlayScannerAudioUsingPosition("ATTENTION_ALL_UNITS_04 WE_HAVE CRIME_480 IN_03 AREA UNITS_RESPOND_CODE_03_02 DISPATCH_INTRO_02 DISPATCH_AIR_UNIT", Suspect.Position); // Generic dispatch police audio.

            return base.OnBeforeCalloutDisplayed();
        }

        public override bool OnCalloutAccepted()
        {
            myBlip1 = Victim.AttachBlip();
            myBlip2 = Suspect.AttachBlip();
            myBlip2.EnableRoute(ColorTranslator.FromHtml("#FF0000"));
            pursuit = Functions.CreatePursuit();
            Functions.AddPedToPursuit(pursuit, Suspect);
            BackupManager.RequestBackup(Suspect.Position, EBackupResponseType.Pursuit, EBackupUnitType.AirUnit);
            // This waits 5 seconds on the callout's fiber, so the notification and the return from
            // acceptance come only after that pause.
            GameFiber.Wait(5000);
            Game.DisplayNotification("Air Unit is Responding");

            return base.OnCalloutAccepted();
        }

        public override void OnCalloutNotAccepted()
        {
            base.OnCalloutNotAccepted();

            if (Victim.Exists()) { Victim.Delete(); }
            if (Suspect.Exists()) { Suspect.Delete(); }
            if (suspectCar.Exists()) { suspectCar.Delete(); }
            if (myBlip1.Exists()) { myBlip1.Delete(); }
            if (myBlip2.Exists()) { myBlip2.Delete(); }
            if (myBlip2.Exists()) { myBlip2.DisableRoute(); }
        }

        public override void Process()
        {
            // NumPad9 asks for a local unit to transport the suspect, sent to the suspect's
            // current position.
            if (Game.IsKeyDown(System.Windows.Forms.Keys.NumPad9)) { BackupManager.RequestBackup(Suspect.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit); }
            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.StopCurrentCallout(); // this will cause the callout to end normally
            }
            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.PlayScannerAudio("CODE_4");
            }

            base.Process();

            // Checked after base.Process; once the framework reports the pursuit over, the End key
            // is checked again and End runs in the same tick.
            if (!Functions.IsPursuitStillRunning(pursuit))
            {
                if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
                {
                    Functions.StopCurrentCallout(); // this will cause the callout to end normally
                }
                if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
                {
                    Functions.PlayScannerAudio("CODE_4");
                }
                End();
            }
        }

        public override void End()
        {
            base.End();

            if (myBlip1.Exists()) { myBlip1.Delete(); }
            if (myBlip2.Exists()) { myBlip2.Delete(); }
            // All three entities are dismissed rather than deleted, which hands their cleanup to
            // the game.
            if (Victim.Exists()) { Victim.Dismiss(); }
            if (Suspect.Exists()) { Suspect.Dismiss(); }
            if (suspectCar.Exists()) { suspectCar.Dismiss(); }
        }
    }
}
