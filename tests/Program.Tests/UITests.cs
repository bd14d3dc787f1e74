using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class UITests : GameTest
	{
		[Fact]
		public void DragButtonTogglesDragModeWhileInteractable()
		{
			Host.RegisterScene("Editor", () =>
			{
				var canvas = Make<Canvas>("Canvas");
				var button = Make<Button>("DragButton", canvas.transform);
				Make<Text>("Label", button.transform).text = "Drag";
				Host.Wire(button.onClick, Make<DragBtn>("EditorManager"), "DragMode");
			});
			Host.LoadFirstScene("Editor");
			var drag = GameObject.Find("EditorManager").GetComponent<DragBtn>();

			Host.Click("DragButton");
			Assert.True(drag.dragModeActive);
			Host.Click("Label");
			Assert.False(drag.dragModeActive);
			GameObject.Find("DragButton").GetComponent<Button>().interactable = false;
			Host.Click("DragButton");
			Assert.False(drag.dragModeActive);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BuildBarArrowsMoveTheScrollbarWithinItsRange()
		{
			Host.RegisterScene("Editor", () =>
			{
				var canvas = Make<Canvas>("Canvas");
				var scroll = Make<ScrollRect>("BuildBar", canvas.transform);
				scroll.horizontalScrollbar = Make<Scrollbar>("Scrollbar", canvas.transform);
				var builds = scroll.gameObject.AddComponent<BuildScroll>();
				Host.Wire(Make<Button>("Right", canvas.transform).onClick, builds, "ScrollRight");
				Host.Wire(Make<Button>("Left", canvas.transform).onClick, builds, "ScrollLeft");
			});
			Host.LoadFirstScene("Editor");
			Scrollbar bar = GameObject.Find("Scrollbar").GetComponent<Scrollbar>();

			Host.Click("Right");
			Host.Click("Right");
			Assert.Equal(0.4f, bar.value, 4);
			for (int i = 0; i < 4; i++)
				Host.Click("Right");
			Assert.Equal(1f, bar.value);
			Host.Click("Left");
			Assert.Equal(0.8f, bar.value, 4);
		}
	}
}
