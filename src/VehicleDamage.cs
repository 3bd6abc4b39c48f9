/*
 * Spawns a random car on a street near the player for a malicious-damage callout and wrecks it
 * when the callout is accepted. The car, held in damagedCar, gets a routed blip on acceptance.
 * Declining deletes it, and End dismisses it. Process only handles the End key, so the callout
 * runs until the player closes it.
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
    [CalloutInfo("Malicious Vehicle Damage", CalloutProbability.Medium)]
    public class VehicleDamage : Callout
    {
        private Vector3 SpawnPoint;
        private Blip myBlip;
        /// <summary>
        /// Nine names, so Random.Next(9) gives an index from 0 to 8.
        /// </summary>
        private List<string> carModels = new List<string>() { "Oracle", "Sultan", "Stanier", "Sandking", "Bullet", "Cavalcade", "Peyote", "Superd", "Surano" };
        private LHandle pursuit;
        private Vehicle damagedCar;

        public override bool OnBeforeCalloutDisplayed()
        {
            SpawnPoint = World.GetNextPositionOnStreet(Game.LocalPlayer.Character.Position.Around(300f));
            string carModel = carModels[new Random().Next(carModels.Count)];
            damagedCar = new Vehicle(carModel, SpawnPoint);
            // A car that failed to spawn drops the callout before anything is shown or played.
            if (!damagedCar.Exists()) { return false; }

            ShowCalloutAreaBlipBeforeAccepting(SpawnPoint, 15f);
            AddMinimumDistanceCheck(5f, damagedCar.Position);
            CalloutMessage = "Malicious Vehicle Damage";
            CalloutPosition = SpawnPoint;

            Functions.PlayScannerAudioUsingPosition("ATTENTION_ALL_UNITS_04 WE_HAVE VEHICLE_DAMAGE IN_03 AREA UNITS_RESPOND_CODE_02_02", damagedCar.Position); // Generic dispatch police audio.

            return base.OnBeforeCalloutDisplayed();
        }

        public override bool OnCalloutAccepted()
        {
            myBlip = damagedCar.AttachBlip();
            myBlip.EnableRoute(ColorTranslator.FromHtml("#ffa500"));
            // Deforming at the car's own position with a very large radius and strength damages
            // the whole body; the windscreen is then removed and engine health set to 100.
            damagedCar.Deform(damagedCar.Position, 1000000f, 1000000f);
            damagedCar.DetachWindscreen();
            damagedCar.EngineHealth = 100f;

            return base.OnCalloutAccepted();
        }

        public override void OnCalloutNotAccepted()
        {
            base.OnCalloutNotAccepted();

            if (damagedCar.Exists()) { damagedCar.Delete(); }
            if (myBlip.Exists()) { myBlip.Delete(); }
        }

        public override void Process()
        {
            // Pressing End is the only way this callout closes; Process has no other exit.
            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.StopCurrentCallout(); // this will cause the callout to end normally
            }
            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.PlayScannerAudio("CODE_4");
            }

            base.Process();
        }

        public override void End()
        {
            base.End();

            if (myBlip.Exists()) { myBlip.Delete(); }
            // Dismissing hands the car's cleanup to the game instead of removing it at once.
            if (damagedCar.Exists()) { damagedCar.Dismiss(); }
        }
    }
}
