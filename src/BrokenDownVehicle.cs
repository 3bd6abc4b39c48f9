/*
 * Spawns a random car on a street near the player, offers a vehicle-fire callout at it, and blows
 * the car up once the callout is accepted. OnBeforeCalloutDisplayed creates the car and stores it
 * in burningCar, which every later lifecycle method uses. Accepting adds a routed blip and the
 * explosion, while declining deletes the car. Process lets the player call the fire department or
 * close the call, and ends the callout once the car no longer exists; End then dismisses whatever
 * is left.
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
    [CalloutInfo("Vehicle on Fire", CalloutProbability.Medium)]
    public class BrokenDownVehicle : Callout
    {
        private Vector3 SpawnPoint;
        private Blip myBlip;
        /// <summary>
        /// Models are picked at random; with nine names, Random.Next(9) gives an index from 0 to 8.
        /// </summary>
        private List<string> carModels = new List<string>() { "Oracle", "Sultan", "Stanier", "Sandking", "Bullet", "Cavalcade", "Peyote", "Superd", "Surano" };
        private LHandle pursuit;
        private Vehicle burningCar;

        public override bool OnBeforeCalloutDisplayed()
        {
            // GetNextPositionOnStreet moves a point 300 units around the player onto a road, so
            // the car spawns on a street.
            SpawnPoint = World.GetNextPositionOnStreet(Game.LocalPlayer.Character.Position.Around(300f));
            string carModel = carModels[new Random().Next(carModels.Count)];
            burningCar = new Vehicle(carModel, SpawnPoint);

            // Returning false drops the callout before it is offered, so nothing below runs for a
            // car that failed to spawn.
            if (!burningCar.Exists()) { return false; }

            ShowCalloutAreaBlipBeforeAccepting(SpawnPoint, 15f);
            AddMinimumDistanceCheck(5f, burningCar.Position);
            CalloutMessage = "Vehicle on Fire";
            CalloutPosition = SpawnPoint;

            Functions.PlayScannerAudioUsingPosition("ATTENTION_ALL_UNITS_04 WE_HAVE CRIME_VEHICLEFIRE IN_03 AREA CODE_3", burningCar.Position); // Generic dispatch police audio.

            return base.OnBeforeCalloutDisplayed();
        }

        public override bool OnCalloutAccepted()
        {
            myBlip = burningCar.AttachBlip();
            myBlip.EnableRoute(ColorTranslator.FromHtml("#FF8000"));
            // No peds are added to this pursuit, and Process never checks it.
            pursuit = Functions.CreatePursuit();
            // The explosion happens only after acceptance, so a declined callout leaves no wreck
            // behind.
            burningCar.Explode(true);

            return base.OnCalloutAccepted();
        }

        public override void OnCalloutNotAccepted()
        {
            base.OnCalloutNotAccepted();

            // Declining deletes the car at once, unlike End, which dismisses it.
            if (burningCar.Exists()) { burningCar.Delete(); }
            if (myBlip.Exists()) { myBlip.Delete(); }
        }

        public override void Process()
        {
            // NumPad9 requests a Code 3 fire department unit at the car's current position, once
            // for each tick in which the key press registers.
            if (Game.IsKeyDown(System.Windows.Forms.Keys.NumPad9)) { BackupManager.RequestBackup(burningCar.Position, EBackupResponseType.Code3, EBackupUnitType.FireDepartment); }

            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.StopCurrentCallout(); // this will cause the callout to end normally
            }
            // Both End-key checks run in the same tick, so stopping the callout and the code 4
            // scanner line happen together.
            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.PlayScannerAudio("CODE_4");
            }

            base.Process();

            // The callout closes itself once the burning car is gone.
            if (!burningCar.Exists())
            {
                End();
            }
        }

        public override void End()
        {
            base.End();

            if (myBlip.Exists()) { myBlip.Delete(); }
            // Dismiss hands the car back to the game instead of removing it immediately, as the
            // not-accepted path does.
            if (burningCar.Exists()) { burningCar.Dismiss(); }
        }
    }
}
