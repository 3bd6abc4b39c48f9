/*
 * Spawns a suspect driving a randomly chosen car near the player for a stolen-vehicle callout. On
 * acceptance it blips the car and starts a pursuit with the suspect in it. Process marks the car
 * stolen each tick, offers backup on NumPad9, and ends the callout once the pursuit is over or End
 * is pressed. OnBeforeCalloutDisplayed has to succeed first, because every later method uses myPed
 * and suspectCar without a null check.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System;
using LSPD_First_Response;
using LSPD_First_Response.Mod.API;
using Rage;
using LSPD_First_Response.Mod.Callouts;
using LSPD_First_Response.Engine.Scripting.Entities;

namespace APIExample.Callouts
{
    [CalloutInfo("Stolen Vehicle", CalloutProbability.Medium)]
    public class StolenCar : Callout
    {   
        private Ped myPed;
        private Vector3 SpawnPoint;
        private Blip myBlip;
        /// <summary>
        /// Ten names, so Random.Next(10) gives an index from 0 to 9.
        /// </summary>
        private List<string> suspectModels = new List<string>() { "Oracle", "Sultan", "Stanier", "Sandking", "Bullet", "Cavalcade", "Peyote", "Superd", "Surano", "Utillitruck"};
        private LHandle pursuit;
        private Vehicle suspectCar;

        public override bool OnBeforeCalloutDisplayed()
        {
            SpawnPoint = World.GetNextPositionOnStreet(Game.LocalPlayer.Character.Position.Around(300f));
            myPed = new Ped("g_m_m_mexboss_02", SpawnPoint, 0f);
            string suspectModel = suspectModels[new Random().Next(suspectModels.Count)];
            suspectCar = new Vehicle(suspectModel, SpawnPoint);
            // A failed spawn of either entity cleans up the other before returning false, so a
            // dropped callout leaves nothing behind.
            if (!myPed.Exists()) { if (suspectCar.Exists()) { suspectCar.Delete(); } return false; }
            if (!suspectCar.Exists()) { myPed.Delete(); return false; }
            // Seat -1 is the driver's seat, so the suspect is the one driving.
            myPed.WarpIntoVehicle(suspectCar, -1);

            ShowCalloutAreaBlipBeforeAccepting(SpawnPoint, 15f);
            AddMinimumDistanceCheck(5f, myPed.Position);
            CalloutMessage = "Stolen Vehicle";
            CalloutPosition = SpawnPoint;

            Functions.PlayScannerAudioUsingPosition("ATTENTION_ALL_UNITS_04 WE_HAVE CRIME_STOLENVEHICLE IN_03 AREA UNITS_RESPOND_CODE_03_02", myPed.Position); // Generic dispatch police audio.

            return base.OnBeforeCalloutDisplayed();
        }

        public override bool OnCalloutAccepted()
        {
            // The blip goes on the car, not the ped, and no route is enabled for it.
            myBlip = suspectCar.AttachBlip();
            pursuit = Functions.CreatePursuit();
            Functions.AddPedToPursuit(pursuit, myPed);

            return base.OnCalloutAccepted();
        }

        public override void OnCalloutNotAccepted()
        {
            base.OnCalloutNotAccepted();

            if (myPed.Exists()) { myPed.Delete(); }
            if (suspectCar.Exists()) { suspectCar.Delete(); }
            if (myBlip.Exists()) { myBlip.Delete(); }
        }

        public override void Process()
        {
            if (Game.IsKeyDown(System.Windows.Forms.Keys.NumPad9)) { BackupManager.RequestBackup(myPed.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit); }
            // This is set on every tick rather than once, so the flag holds for the car for as
            // long as Process runs.
            suspectCar.IsStolen = true;
            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.StopCurrentCallout(); // this will cause the callout to end normally
            }
            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.PlayScannerAudio("CODE_4");
            }

            base.Process();

            // When the pursuit has ended, the End key is checked again and End runs in the same
            // tick.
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

            if (myBlip.Exists()) { myBlip.Delete(); }
            if (myPed.Exists()) { myPed.Dismiss(); }
            // Both entities are dismissed, which leaves their cleanup to the game.
            if (suspectCar.Exists()) { suspectCar.Dismiss(); }
        }
    }
}
