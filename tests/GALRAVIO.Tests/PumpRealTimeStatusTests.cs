/*
 * Checks the profile-cycle flags of PumpRealTimeStatus. Setting Warnings, Errors or CriticalErrors
 * to a value different from the current one raises the matching flag. A new TotalCycleCounts value
 * clears both flags, and Clear resets them. ProfileCycle reports a change only when it receives a
 * new value.
 */
using GALRAVIO.Models;
using Xunit;

namespace GALRAVIO.Tests
{
    public class PumpRealTimeStatusTests
    {
        [Fact]
        public void AlarmCountChangesRaiseFlagsUntilTheNextCycle()
        {
            var status = new PumpRealTimeStatus();

            status.Warnings = 1;
            Assert.True(status.ProfileCycleWarning);
            Assert.False(status.ProfileCycleError);

            status.Errors = 2;
            Assert.True(status.ProfileCycleError);

            status.TotalCycleCounts = 5;
            Assert.False(status.ProfileCycleError);
            Assert.False(status.ProfileCycleWarning);

            // an unchanged count leaves the flag alone; a drop to zero still counts as a change
            status.Errors = 2;
            Assert.False(status.ProfileCycleError);
            status.CriticalErrors = 1;
            // The new cycle clears the flag that CriticalErrors = 1 raised, so the assertion below
            // depends only on the later drop to 0.
            status.TotalCycleCounts = 6;
            status.CriticalErrors = 0;
            Assert.True(status.ProfileCycleError);

            status.Clear();
            Assert.False(status.ProfileCycleError);
            Assert.False(status.ProfileCycleWarning);
            // Besides clearing the flags, Clear leaves Status at 10001.
            Assert.Equal(10001, status.Status);
        }

        [Fact]
        public void ProfileCycleChangedOnlyForANewValue()
        {
            var status = new PumpRealTimeStatus();

            // 3 differs from the initial value, so the change flag is set, and any non-zero cycle
            // means HasProfileCycles.
            status.ProfileCycle = 3;
            Assert.True(status.ProfileCycleChanged);
            Assert.True(status.HasProfileCycles);

            status.ProfileCycle = 3;
            Assert.False(status.ProfileCycleChanged);

            // 0 is still a new value after 3, so it counts as a change, while HasProfileCycles
            // goes false.
            status.ProfileCycle = 0;
            Assert.True(status.ProfileCycleChanged);
            Assert.False(status.HasProfileCycles);
        }
    }
}
