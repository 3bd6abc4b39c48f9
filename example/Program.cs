// Plays the host's part and no more: loads the plug-in, changes duty, offers the callout named on the
// command line and runs it one Process() a tick. Usage: Example.exe CALLOUT accept|decline [TICK ...],
// where a TICK is a key held down in that tick (NumPad9, End), - for none, or arrest.
using System;
using System.Linq;
using System.Windows.Forms;
using LSPD_First_Response.Mod.API;
using LSPD_First_Response.Mod.Callouts;
using Rage;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var plugin = new APIExample.Main();
            plugin.Initialize();
            foreach (bool onDuty in new[] { false, true })
            {
                Functions.SetOnDuty(onDuty);
                Console.WriteLine($"== on duty: {onDuty}; callouts registered: {Functions.RegisteredCallouts.Count}");
            }

            Type calloutType = Functions.RegisteredCallouts.FirstOrDefault(type => type.Name == args.FirstOrDefault());
            if (calloutType == null || args.Length < 2 || (args[1] != "accept" && args[1] != "decline"))
            {
                Console.WriteLine("usage: Example.exe CALLOUT accept|decline [TICK ...]; registered callouts: " + string.Join(", ", Functions.RegisteredCallouts.Select(type => type.Name)));
                return 1;
            }

            var callout = (Callout)Activator.CreateInstance(calloutType);
            if (!callout.OnBeforeCalloutDisplayed())
            {
                Console.WriteLine("== callout not offered");
            }
            else
            {
                Console.WriteLine($"== offered: {callout.CalloutMessage} at {callout.CalloutPosition}");
                if (args[1] == "decline")
                {
                    callout.OnCalloutNotAccepted();
                }
                else
                {
                    callout.OnCalloutAccepted();
                    foreach (string tick in args.Skip(2).TakeWhile(tick => !callout.HasEnded))
                    {
                        Console.WriteLine("== tick: " + tick);
                        if (tick == "arrest") { Functions.ArrestPursuitSuspects(); }
                        Game.HeldKey = tick == "-" || tick == "arrest" ? Keys.None : (Keys)Enum.Parse(typeof(Keys), tick);
                        callout.Process();
                    }
                    Game.HeldKey = Keys.None;
                }
            }
            plugin.Finally();
            Console.WriteLine("== callout ended: " + callout.HasEnded);
            return 0;
        }
    }
}
