using Xunit;

public class ExampleTests : Play
{
	[Fact]
	public void WaitRunsTheGameClockAndPrintsTheState()
	{
		Assert.StartsWith("state t=1.00 timeScale=1 ", Do("wait 1"));
	}
}
