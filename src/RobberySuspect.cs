/*
 * Spawns an armed suspect on a street near the player for a robbery callout. Once the callout is
 * accepted, it puts that suspect into a new pursuit and adds a routed blip. Process ends the
 * callout when the framework reports the pursuit finished or the player presses End. Declining
 * deletes the suspect, while End dismisses it.
 */
using System.Windows.Forms;
using System.Drawing;
using LSPD_First_Response;
using LSPD_First_Response.Mod.API;
using Rage;
using LSPD_First_Response.Mod.Callouts;
using LSPD_First_Response.Engine.Scripting.Entities;

namespace APIExample.Callouts
{
    [CalloutInfo("211 Just Occured", CalloutProbability.Medium)]
    public class RobberySuspect : Callout
    {
        private Ped myPed;
        private Vector3 SpawnPoint;
        private Blip myBlip;

        private LHandle pursuit;

        public override bool OnBeforeCalloutDisplayed()
        {
            SpawnPoint = World.GetNextPositionOnStreet(Game.LocalPlayer.Character.Position.Around(300f));
            myPed = new Ped("g_m_y_strpunk_02", SpawnPoint, 0f);

            // Returning false cancels the callout before it is offered, so the weapon, blip,
            // message and audio below are never set up for a ped that failed to spawn.
            if (!myPed.Exists()) { return false; }
            // The suspect carries a pistol with 56 rounds, not equipped at spawn.
            myPed.GiveNewWeapon("WEAPON_PISTOL", 56, false);

            ShowCalloutAreaBlipBeforeAccepting(SpawnPoint, 15f);
            AddMinimumDistanceCheck(5f, myPed.Position);
            CalloutMessage = "211 Just Occured";
            CalloutPosition = SpawnPoint;

            Functions.PlayScannerAudioUsingPosition("ATTENTION_ALL_UNITS_04 CITIZENS_REPORT_01 CRIME_211 SUSPECT_IS_05 LEAVING_CRIME_SCENE IN_03 AREA DISPATCH_INTRO_02 SUSPECT_IS_05 FRANKLIN_DESCRIPTION CODE_3", myPed.Position); // Generic dispatch police audio.

            return base.OnBeforeCalloutDisplayed();
        }

        public override bool OnCalloutAccepted()
        {   
            myBlip = myPed.AttachBlip();
            myBlip.EnableRoute(ColorTranslator.FromHtml("#FF0000"));
            // The pursuit exists only from acceptance onward, and Process reads it after this
            // point.
            pursuit = Functions.CreatePursuit();
            Functions.AddPedToPursuit(pursuit, myPed);

            return base.OnCalloutAccepted();
        }

        public override void OnCalloutNotAccepted()
        {
            base.OnCalloutNotAccepted();

            if (myPed.Exists()) { myPed.Delete(); }
            if (myBlip.Exists()) { myBlip.Delete(); }
            if (myBlip.Exists()) { myBlip.DisableRoute(); }
        }

        public override void Process()
        {
            // NumPad9 calls a local transport unit to the suspect's current position.
            if (Game.IsKeyDown(System.Windows.Forms.Keys.NumPad9)) { BackupManager.RequestBackup(myPed.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit); }

            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.StopCurrentCallout(); // this will cause the callout to end normally
            }
            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {   
                Functions.PlayScannerAudio("CODE_4");
            }

            base.Process();

            // Checked after base.Process each tick; once the pursuit is over, End runs, removing
            // the blip and dismissing the suspect.
            if (!Functions.IsPursuitStillRunning(pursuit))
            {   
                End();
            }
        }

        public override void End()
        {
            base.End();

            if (myBlip.Exists()) { myBlip.Delete(); }
            if (myBlip.Exists()) { myBlip.DisableRoute(); }
            // Dismissing instead of deleting hands the suspect's cleanup to the game.
            if (myPed.Exists()) { myPed.Dismiss(); }
        }
    }
}
