/*
 * Stages a gunfight near the player between an armed officer and an armed attacker. On acceptance
 * it routes the player to the officer, requests transport backup six times, and sets the two peds
 * to fight each other. OnBeforeCalloutDisplayed spawns both peds. Process watches the officer and,
 * after the officer dies, gives the attacker a flee task once, using attackerFleeing as the guard.
 * Declining deletes both peds, while End dismisses them.
 */
using System.Windows.Forms;
using System.Drawing;
using LSPD_First_Response;
using LSPD_First_Response.Mod.API;
using Rage;
using Rage.Native;
using LSPD_First_Response.Mod.Callouts;
using LSPD_First_Response.Engine.Scripting.Entities;

namespace APIExample.Callouts
{
    [CalloutInfo("Officer Needs Help", CalloutProbability.VeryHigh)]
    public class OfficerHelp : Callout
    {
        private Ped myCop;
        private Ped myAttacker;
        private Vector3 SpawnPoint;
        private Blip myBlip;
        private Blip myBlip2;
        private LHandle pursuit;
        /// <summary>
        /// Starts false and is set when the flee task is given, so the flee native is issued in
        /// only one tick.
        /// </summary>
        private bool attackerFleeing;

        public override bool OnBeforeCalloutDisplayed()
        {
            SpawnPoint = World.GetNextPositionOnStreet(Game.LocalPlayer.Character.Position.Around(300f));
            // Both peds spawn at the same street point with heading 0.
            myCop = new Ped("s_m_y_cop_01", SpawnPoint, 0f);
            myAttacker = new Ped("g_f_y_vagos_01", SpawnPoint, 0f);
            // If the officer failed to spawn, the attacker is removed too, and the reverse on the
            // next line, so a dropped callout leaves nothing behind.
            if (!myCop.Exists()) { if (myAttacker.Exists()) { myAttacker.Delete(); } return false; }
            if (!myAttacker.Exists()) { myCop.Delete(); return false; }
            // Each ped gets a pistol with an ammo count of 0 passed in; false means the weapon is
            // not equipped at once.
            myCop.GiveNewWeapon("WEAPON_PISTOL", 0, false);
            myAttacker.GiveNewWeapon("WEAPON_PISTOL", 0, false);

            ShowCalloutAreaBlipBeforeAccepting(SpawnPoint, 15f);
            AddMinimumDistanceCheck(5f, myCop.Position);
            CalloutMessage = "Officer Needs Help";
            CalloutPosition = SpawnPoint;

            Functions.PlayScannerAudioUsingPosition("NEED_BACKUP_NOW DISPATCH_INTRO_02 ATTENTION_ALL_UNITS_ATTENTION_ALL_UNITS_05 WE_HAVE CRIME_OFFICER_IN_NEED_OF_ASSISTANCE_01 IN_03 AREA OFFICER_DOWN_CODE", myCop.Position); // Generic dispatch police audio.

            return base.OnBeforeCalloutDisplayed();
        }

        public override bool OnCalloutAccepted()
        {
            myBlip = myCop.AttachBlip();
            myBlip2 = myAttacker.AttachBlip();
            // Only the officer's blip gets a route; the attacker's blip only marks position.
            myBlip.EnableRoute(ColorTranslator.FromHtml("#00FF00"));
            // Six identical requests follow, each for a local suspect-transport unit at the
            // attacker's position at acceptance time.
            BackupManager.RequestBackup(myAttacker.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit);
            BackupManager.RequestBackup(myAttacker.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit);
            BackupManager.RequestBackup(myAttacker.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit);
            BackupManager.RequestBackup(myAttacker.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit);
            BackupManager.RequestBackup(myAttacker.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit);
            BackupManager.RequestBackup(myAttacker.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit);
            pursuit = Functions.CreatePursuit();
            
            // Make the suspect and the cop fight.
            NativeFunction.CallByName<uint>("TASK_COMBAT_PED", myCop, myAttacker, 0, 1);
            // This second call gives the attacker its own combat task against the officer, so both
            // sides engage.
            NativeFunction.CallByName<uint>("TASK_COMBAT_PED", myAttacker, myCop, 0, 1);

            return base.OnCalloutAccepted();
        }

        public override void OnCalloutNotAccepted()
        {
            base.OnCalloutNotAccepted();

            if (myCop.Exists()) { myCop.Delete(); }
            if (myAttacker.Exists()) { myAttacker.Delete(); }
            if (myBlip.Exists()) { myBlip.Delete(); }
            if (myBlip2.Exists()) { myBlip2.Delete(); }
            if (myBlip.Exists()) { myBlip.DisableRoute(); }
        }

        public override void Process()
        {
            // NumPad9 adds one more transport request at the attacker's current position.
            if (Game.IsKeyDown(System.Windows.Forms.Keys.NumPad9)) { BackupManager.RequestBackup(myAttacker.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit); }

            // This key is the only way Process closes this callout; nothing here ends it when the
            // fight is over.
            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.StopCurrentCallout(); // this will cause the callout to end normally
            }
            if (Game.IsKeyDown(System.Windows.Forms.Keys.End))
            {
                Functions.PlayScannerAudio("CODE_4");
            }

            // The attacker flees once, in the first tick in which the officer is dead.
            if (myCop.IsDead && !attackerFleeing)
            {
                attackerFleeing = true;
                // The attacker is told to react to and flee from the dead officer.
                NativeFunction.CallByName<uint>("TASK_REACT_AND_FLEE_PED", myAttacker, myCop);
            }

            base.Process();
        }

        public override void End()
        {
            base.End();

            if (myBlip.Exists()) { myBlip.Delete(); }
            if (myBlip2.Exists()) { myBlip2.Delete(); }
            if (myBlip.Exists()) { myBlip.DisableRoute(); }
            if (myBlip2.Exists()) { myBlip.DisableRoute(); }
            // The peds are dismissed, not deleted, so the game cleans them up later.
            if (myCop.Exists()) { myCop.Dismiss(); }
            if (myAttacker.Exists()) { myAttacker.Dismiss(); }
        }
    }
}
