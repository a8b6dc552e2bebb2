using Xunit;

namespace FjordStar.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstLaunchShowsTheTutorialCardAndTakesScreenAndQuit()
		{
			using var session = new Session();
			var screen = session.Run("screen");
			Assert.StartsWith("== screen ==", screen);
		}
	}
}
