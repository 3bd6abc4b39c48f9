using Rage;
using Rage.Native;

using LSPD_First_Response.Mod.API;
using LSPD_First_Response.Mod.Callouts;
using LSPD_First_Response.Extensions;

using System.Drawing;
using LSPD_First_Response;
using System.Windows.Forms;
using LSPD_First_Response.Engine.Scripting.Entities;

namespace APIExample.Callouts
{
    /// <summary>
    /// Overdose callout. The Always probability makes it the one most often chosen among the
    /// registered callouts.
    /// </summary>
    [CalloutInfo("Drug Overdose", CalloutProbability.Always)]
    public class DrugOD : Callout
    {
        private Ped mysuspect;
        private Vector3 SpawnPoint;
        private Blip myBlip;

        /// <summary>
        /// Same setup as the other callouts: spawn on a street about 300 units away, and show the
        /// callout only if the ped exists.
        /// </summary>
        public override bool OnBeforeCalloutDisplayed()
        {
            SpawnPoint = World.GetNextPositionOnStreet(Game.LocalPlayer.Character.Position.Around(300f));
            mysuspect = new Ped("ig_taocheng", SpawnPoint, 0f);
            if (mysuspect.Exists())
            {
                ShowCalloutAreaBlipBeforeAccepting(SpawnPoint, 15f); // show blip to index where the cops should go (you can change the second parameter to the radius you want)
                AddMinimumDistanceCheck(5f, mysuspect.Position); // set the minimum distance the player needs to approach the area before the callout can be accepted
                CalloutMessage = "Possible Drug Overdose";
                CalloutPosition = SpawnPoint;
                Functions.PlayScannerAudioUsingPosition("ATTENTION_ALL_UNITS_04 WE_HAVE DRUG_OVERDOSE_REAL IN_03 AREA CODE_2", mysuspect.Position); // optional, you can remove this line if you want
                return base.OnBeforeCalloutDisplayed(); // don't forget this, it's pretty important
            }
            else
            {
                return false; // return false if ped somehow does not exist, the callout won't show up
            }
        }
        /// <summary>
        /// Blocks this fiber for 5 seconds before the animation starts, so acceptance itself is
        /// held up by that long.
        /// </summary>
        public override bool OnCalloutAccepted()
        {
            myBlip = mysuspect.AttachBlip();
            myBlip.EnableRoute(ColorTranslator.FromHtml("#ffa500"));
            GameFiber.Wait(5000);
            
            // The looping animation keeps the suspect in place until another task replaces it; 8
            // is the blend-in speed.
            mysuspect.Tasks.PlayAnimation("misschinese2_crystalmazemcs1_cs", "dance_loop_tao", 8f, AnimationFlags.Loop);


            return base.OnCalloutAccepted(); // don't forget this, it's pretty important
        }
        /// <summary>
        /// The ped is deleted rather than dismissed, because a declined callout should leave
        /// nothing in the world.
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
        /// Called every tick. Each press of NumPad9 asks for one more transport unit at the
        /// suspect's current position.
        /// </summary>
        public override void Process()
        {
            
                if (Game.IsKeyDown(Keys.NumPad9))
                BackupManager.RequestBackup(mysuspect.Position, EBackupResponseType.SuspectTransporter, EBackupUnitType.LocalUnit);

            

            // End stops the callout; the second End check below plays the code 4 audio on the same
            // press.
            if (Game.IsKeyDown(Keys.End)) // if the user presses the END key then the callout ends
            {
                Functions.StopCurrentCallout(); // just stops the custom callout
            }
            
               
            


                    
                if (Game.IsKeyDown(Keys.End)) // if the user presses the END key then the callout also ends, but with a more proper code for RP and LSPD First Response.
                    Functions.PlayScannerAudio("CODE_4"); // if you don't want to have the cool scanner audios then just remove this line.



            base.Process();
        }
        /// <summary>
        /// The base call runs first, then the blip is removed and the suspect is dismissed so the
        /// game can clean it up later.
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
