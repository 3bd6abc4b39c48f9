using System.Windows.Forms;

using Rage;
using Rage.Native;

using LSPD_First_Response.Mod.API;
using LSPD_First_Response.Extensions;

namespace APIExample
{
    /// <summary>
    /// Plugin entry point loaded by RagePluginHook. Callouts are registered only when the player
    /// goes on duty.
    /// </summary>
    public class Main : Plugin
	{
        public Main()
        {
            
        }
        public override void Finally()
        {
            
        }

		/// <summary>
		/// Only subscribes to the duty change here; registration waits for the event, since
		/// callouts are tied to being on duty.
		/// </summary>
		public override void Initialize()
		{
			Functions.OnOnDutyStateChanged += new Functions.OnDutyStateChangedEventHandler(Functions_OnOnDutyStateChanged);
            Game.LogTrivial("Callouts Plugin loaded!");
        }

		/// <summary>
		/// Called on every duty change; going off duty registers nothing and removes nothing.
		/// </summary>
		private static void Functions_OnOnDutyStateChanged(bool onDuty)
		{
			if(onDuty)
			{
                // This line adds our custom callout "RobberySuspect" to LSPD First Response's internal list of callouts
                // This means that LSPD First Response will now be able to start the callout by itself as it does for the rest of its own callouts
                // Make this call for every callout you have added to the plugin
				Functions.RegisterCallout(typeof(Callouts.RobberySuspect));
                // Each callout type must be registered here, or LSPD First Response will never
                // pick it.
                Functions.RegisterCallout(typeof(Callouts.HitandRun));
                Functions.RegisterCallout(typeof(Callouts.StolenCar));
                Functions.RegisterCallout(typeof(Callouts.VehicleDamage));
                Functions.RegisterCallout(typeof(Callouts.BrokenDownVehicle));
                Functions.RegisterCallout(typeof(Callouts.OfficerHelp));
                Functions.RegisterCallout(typeof(Callouts.UnconsciousPerson));
                Functions.RegisterCallout(typeof(Callouts.DrugOD));
                Functions.RegisterCallout(typeof(Callouts.LewdConduct));

            }
        }
    }
}
