using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Program.Tests
{
	public class PhysicsTests : GameTest
	{
		[Fact]
		public void CharacterWalkingIntoACratePushesIt()
		{
			Host.RegisterScene("Level", () =>
			{
				Make<BoxCollider>("Floor").transform.position = new Vector3(0f, -1.5f, 0f);
				GameObject.Find("Floor").GetComponent<BoxCollider>().size = new Vector3(20f, 1f, 3f);
				var player = Make<CharacterController>("Player");
				player.gameObject.AddComponent<CollidePush>();
				var crate = Make<BoxCollider>("Crate");
				crate.transform.position = new Vector3(2f, -0.5f, 0f);
				crate.gameObject.AddComponent<Rigidbody>();
			});
			Host.LoadFirstScene("Level");
			var controller = GameObject.Find("Player").GetComponent<CharacterController>();
			Rigidbody crate = GameObject.Find("Crate").GetComponent<Rigidbody>();

			Assert.Equal(CollisionFlags.Below, controller.Move(new Vector3(0f, -1f, 0f)));
			Assert.Equal(0f, controller.transform.position.y, 3);
			CollisionFlags flags = controller.Move(new Vector3(2f, 0f, 0f));
			Assert.Equal(CollisionFlags.Sides, flags);
			Assert.Equal(1f, controller.transform.position.x, 3);
			Assert.Equal(5f, crate.velocity.x, 3);

			Host.RunFrames(10);
			Assert.True(crate.transform.position.x > 2.5f);
			Assert.Equal(-0.5f, crate.transform.position.y, 3);
			Assert.Empty(Host.Errors);
		}
	}
}
