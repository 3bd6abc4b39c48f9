using Rage;
using Rage.Native;

using LSPD_First_Response.Mod.API;
using LSPD_First_Response.Mod.Callouts;
using LSPD_First_Response.Extensions;

using System.Drawing;
using LSPD_First_Response;
using System.Windows.Forms;
using LSPD_First_Response.Engine.Scripting.Entities;
using LSPD_First_Response.Engine.Scripting;

namespace APIExample.Callouts
{
    /// <summary>
    /// Public urination callout. The suspect is spawned in a street position and loops a peeing
    /// animation once the officer accepts.
    /// </summary>
    [CalloutInfo("Lewd Conduct", CalloutProbability.High)]
    public class LewdConduct : Callout
    {
        private Ped mysuspect;
        private Vector3 SpawnPoint;
        private Blip myBlip;
        private LHandle pursuit;

        /// <summary>
        /// Spawns the suspect on a street about 300 units away; if the ped fails to exist, the
        /// callout is never offered.
        /// </summary>
        public override bool OnBeforeCalloutDisplayed()
        {
            SpawnPoint = World.GetNextPositionOnStreet(Game.LocalPlayer.Character.Position.Around(300f));
            mysuspect = new Ped("a_m_m_trampbeac_01", SpawnPoint, 0f);
            if (mysuspect.Exists())
            {
                ShowCalloutAreaBlipBeforeAccepting(SpawnPoint, 15f); // show blip to index where the cops should go (you can change the second parameter to the radius you want)
                // The player must be more than 5 units from the suspect for the callout to be
                // offered.
                AddMinimumDistanceCheck(5f, mysuspect.Position); // set the minimum distance the player needs to approach the area before the callout can be accepted
                CalloutMessage = "Lewd Conduct";
                CalloutPosition = SpawnPoint;
                Functions.PlayScannerAudioUsingPosition("ATTENTION_ALL_UNITS_04 WE_HAVE CRIME_288 IN_03 AREA CODE_2", mysuspect.Position); // optional, you can remove this line if you want
                return base.OnBeforeCalloutDisplayed(); // don't forget this, it's pretty important
            }
            else
            {
                return false; // return false if ped somehow does not exist, the callout won't show up
            }
        }
        /// <summary>
        /// Routes the player to the suspect, shows the caller's report, creates a pursuit handle
        /// and starts the looping animation.
        /// </summary>
        public override bool OnCalloutAccepted()
        {
            myBlip = mysuspect.AttachBlip();
            myBlip.EnableRoute(ColorTranslator.FromHtml("#ffa500"));
            Game.DisplayNotification("PR Reports Suspect is Urinating in the Street");

            pursuit = Functions.CreatePursuit();

            // Loops until another task replaces it, so the suspect stays in place while the player
            // drives there.
            mysuspect.Tasks.PlayAnimation("misscarsteal2peeing", "peeing_loop", 8f, AnimationFlags.Loop);
                
            
             


            return base.OnCalloutAccepted(); // don't forget this, it's pretty important
        }
        /// <summary>
        /// Deletes the ped and blip when the callout is declined, so nothing from the preview stays
        /// in the world.
        /// </summary>
        public override void OnCalloutNotAccepted()
        {
            base.OnCalloutNotAccepted();

            if (mysuspect.Exists())
                mysuspect.Delete(); // Delete the ped, don't dismiss
            if (myBlip.Exists())
                myBlip.Delete();
            if (myBlip.Exists())
                myBlip.DisableRoute();
        }
        /// <summary>
        /// Called every tick. NumPad9 asks for a transport unit at the suspect's current position,
        /// once per press.
        /// </summary>
        public override void Process()
        {
            

            if (Game.IsKeyDown(Keys.NumPad9))
                BackupManager.RequestBackup(mysuspect.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit);



            // End stops the callout; the later End check on the same press adds the code 4 audio.
            if (Game.IsKeyDown(Keys.End)) // if the user presses the END key then the callout ends
            {
                Functions.StopCurrentCallout(); // just stops the custom callout
            }
            
               
            


                    
                if (Game.IsKeyDown(Keys.End)) // if the user presses the END key then the callout also ends, but with a more proper code for RP and LSPD First Response.
                    Functions.PlayScannerAudio("CODE_4"); // if you don't want to have the cool scanner audios then just remove this line.



            base.Process();
        }
        /// <summary>
        /// The suspect is dismissed, not deleted, so it stays visible until the game removes it.
        /// </summary>
        public override void End()
        {
            base.End();

            if (myBlip.Exists())
                myBlip.Delete();
            if (myBlip.Exists())
                myBlip.DisableRoute();
            if (mysuspect.Exists())
                mysuspect.Dismiss();
        }

    }
}
