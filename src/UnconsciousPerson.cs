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
    /// Callout for an unconscious person, offered often by the attribute. The victim is spawned
    /// with zero health and an ambulance is sent as soon as the officer accepts.
    /// </summary>
    [CalloutInfo("Unconscious Person", CalloutProbability.High)]
    public class UnconsciousPerson : Callout
    {
        private Ped myVictim;
        private Vector3 SpawnPoint;
        private Blip myBlip;

        /// <summary>
        /// Picks a street position near a random point about 300 units from the player, so the
        /// scene lands on a road and not inside a building or off the map.
        /// </summary>
        public override bool OnBeforeCalloutDisplayed()
        {
            SpawnPoint = World.GetNextPositionOnStreet(Game.LocalPlayer.Character.Position.Around(300f));
            // The ped is created before the callout is shown so the blip, distance check and audio
            // can all use its position; the last argument is its heading.
            myVictim = new Ped("a_m_m_polynesian_01", SpawnPoint, 3f);
            // Spawning can fail, so every later step depends on this check; returning false below
            // means the callout is never offered.
            if (myVictim.Exists()) // first we make sure the ped exists in the world
            {
                myVictim.Health = 0; // this is a body, so they are dead
                ShowCalloutAreaBlipBeforeAccepting(SpawnPoint, 15f); // show blip to index where the cops should go (you can change the second parameter to the radius you want)
                // Below 5 units from the victim the callout cannot be accepted, so the player is
                // never offered a scene they are already standing on.
                AddMinimumDistanceCheck(5f, myVictim.Position); // set the minimum distance the player needs to approach the area before the callout can be accepted
                CalloutMessage = "Ambulance Traffic: Unconscious Person";
                CalloutPosition = SpawnPoint;
                Functions.PlayScannerAudioUsingPosition("ATTENTION_ALL_UNITS_04 AMBULANCE_CALL CRIME_UNCONSCIOUS_CIVILIAN IN_03 AREA UNITS_RESPOND_CODE_02_02", myVictim.Position); // optional, you can remove this line if you want
                return base.OnBeforeCalloutDisplayed(); // don't forget this, it's pretty important
            }
            else
            {
                return false; // return false if ped somehow does not exist, the callout won't show up
            }
        }
        public override bool OnCalloutAccepted()
        {
            // The blip follows the ped rather than the fixed spawn point, so the route stays right
            // if the body is moved.
            myBlip = myVictim.AttachBlip();
            myBlip.EnableRoute(ColorTranslator.FromHtml("#ffa500"));
            Game.DisplaySubtitle("Ambulance Has Been Dispatched", 5000);

            // Code 3 sends the ambulance with lights and sirens, straight to the victim's current
            // position.
            BackupManager.RequestBackup(myVictim.Position, EBackupResponseType.Code3, EBackupUnitType.AmbulanceTeam);


            return base.OnCalloutAccepted(); // don't forget this, it's pretty important
        }
        /// <summary>
        /// Runs when the player declines. The ped is deleted rather than dismissed, because it was
        /// only a preview and must not stay behind in the world.
        /// </summary>
        public override void OnCalloutNotAccepted()
        {
            base.OnCalloutNotAccepted();

            if (myVictim.Exists())
                myVictim.Delete(); // Delete the ped, don't dismiss
            if (myBlip.Exists())
                myBlip.Delete();
            if (myBlip.Exists())
                myBlip.DisableRoute();
        }
        /// <summary>
        /// Called every game tick while the callout is active, so key checks here fire on the tick
        /// the key goes down.
        /// </summary>
        public override void Process()
        {
            if (Game.IsKeyDown(Keys.End)) // if the user presses the END key then the callout ends
            {
                Functions.StopCurrentCallout(); // just stops the custom callout
            }
            
               
            


                    
                // Both End checks see the same key press, so stopping the callout and playing the
                // code 4 audio happen together.
                if (Game.IsKeyDown(Keys.End)) // if the user presses the END key then the callout also ends, but with a more proper code for RP and LSPD First Response.
                    Functions.PlayScannerAudio("CODE_4"); // if you don't want to have the cool scanner audios then just remove this line.



            base.Process();
        }
        /// <summary>
        /// Dismissing instead of deleting hands the ped back to the game, so it does not vanish in
        /// front of the player.
        /// </summary>
        public override void End()
        {
            base.End();

            if (myBlip.Exists())
                myBlip.Delete();
            if (myVictim.Exists())
                myVictim.Dismiss();
        }

    }
}
