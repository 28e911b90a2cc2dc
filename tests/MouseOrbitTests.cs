/*
 * Checks that ClampAngle wraps 400 to 40 and clamps -30 to -20.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MouseOrbitTests
{
	[Fact]
	public void ClampAngleWrapsOneTurnThenClamps() {
		Assert.Equal(40f, MouseOrbit.ClampAngle(400f, -20f, 80f));
		Assert.Equal(-20f, MouseOrbit.ClampAngle(-30f, -20f, 80f));
	}
}
