/*
 * Declares an internal class with only an empty constructor, so creating one sets up no state.
 */
using Rage;
using Rage.Native;

using LSPD_First_Response.Mod.API;
using LSPD_First_Response.Mod.Callouts;
using LSPD_First_Response.Extensions;

using LSPD_First_Response;
using System.Windows.Forms;
using LSPD_First_Response.Engine.Scripting.Entities;

namespace APIExample.Callouts
{
	internal class MyNewCallout
	{
		public MyNewCallout()
		{
			
		}
	}
}
