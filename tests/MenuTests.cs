using BootyTraps.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BootyTraps.Tests
{
	public class MenuTests : SceneTest
	{
		[Fact]
		public void J1_FloorSearchShowsTheMessagesThenTheLowestPlaneIsTheFloor()
		{
			Text message = Find<Text>("Searching Message");
			Assert.True(message.gameObject.activeInHierarchy);
			Assert.False(Find("Play Game").activeSelf);
			Assert.False(Find("Credits").activeSelf);
			EngineHost.Run(9.9f);
			Assert.Equal("Mop the floor with yer phone to find it!", message.text);
			EngineHost.Run(0.2f);
			Assert.Equal("Keep mopping, you swab!", message.text);
			EngineHost.Run(10f);
			Assert.Equal("You daft? Keep mopping!", message.text);

			GoogleARCore.Session.AddPlane(new Pose(new Vector3(0f, -0.4f, 0f), Quaternion.identity));
			GoogleARCore.Session.AddPlane(new Pose(new Vector3(1f, -1.3f, 2f), Quaternion.identity));
			EngineHost.Frame();
			Assert.Equal(-1.3f, UXManager.floorHeight);
			AssertNear(new Vector3(1f, -1.3f, 2f), Find<FloorVisualizer>("Floor(Clone)").transform.position);
			Assert.False(message.gameObject.activeSelf);
			Assert.True(Find("Play Game").activeSelf);
			Assert.True(Find("Credits").activeSelf);
			Assert.Equal(255, AndroidDevice.vibrations[AndroidDevice.vibrations.Count - 1].amplitude);
		}
	}
}
