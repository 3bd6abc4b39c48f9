using System.Linq;
using LSPD_First_Response.Mod.API;
using Xunit;

// The host's stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PluginTests
{
    [Fact]
    public void GoingOnDutyRegistersTheNineCalloutsAndGoingOffRegistersNone()
    {
        new APIExample.Main().Initialize();

        Functions.SetOnDuty(false);
        Assert.Empty(Functions.RegisteredCallouts);

        Functions.SetOnDuty(true);
        Assert.Equal(new[] { "RobberySuspect", "HitandRun", "StolenCar", "VehicleDamage", "BrokenDownVehicle", "OfficerHelp", "UnconsciousPerson", "DrugOD", "LewdConduct" },
            Functions.RegisteredCallouts.Select(type => type.Name));
    }
}
