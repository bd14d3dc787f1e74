using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Program.Tests
{
	public class EngineTests : GameTest
	{
		[Fact]
		public void EasyMoverGoesOutAndComesBack()
		{
			Host.RegisterScene("Level", () =>
			{
				var mover = Make<EasyMover>("Platform");
				mover.firstPos = new Vector3(0, 0, 0);
				mover.horizontalChange = 4f;
				mover.lerpTime = 1f;
			});
			Host.LoadFirstScene("Level");
			Transform platform = GameObject.Find("Platform").transform;

			Host.RunSeconds(1.4f);
			Assert.Equal(0f, platform.position.x);
			Assert.True(Host.RunUntil(() => platform.position.x > 3.99f, 1.2f));
			Assert.True(Host.RunUntil(() => platform.position.x < 0.01f, 1.1f));
			Assert.Empty(Host.Errors);
		}
	}
}
