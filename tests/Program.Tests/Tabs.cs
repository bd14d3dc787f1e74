// The palette of a level as its scene holds it, for the tests that program characters: the block holder, the
// palette's on and off positions, and its tabs with their icons.
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;

namespace Program.Tests
{
	static class Tabs
	{
		public static void Holders()
		{
			Scenes.Rect("BlockHolder", null, 150, 400, 200, 600);
			Scenes.Rect("PaletteOn", null, 150, 400, 10, 10);
			Scenes.Rect("PaletteOff", null, -1000, 400, 10, 10);
		}

		// A palette tab: its panel (CodePanelCode), its tab button, and its icons ("<Block>Icon": PrefabClick with the
		// block's prefab and counter, and the find-block button).
		public static void Tab(string name, params GameObject[] prefabs)
		{
			GameObject panel = GameObject.Find(name + "Panel") ?? Scenes.Make(name + "Panel");
			panel.AddComponent<RectTransform>();
			CodePanelCode code = panel.AddComponent<CodePanelCode>();
			code.panelMainPosition = GameObject.Find("PaletteOn").transform;
			code.offPosition = GameObject.Find("PaletteOff").transform;
			Transform tabs = GameObject.Find("TabPanel").transform;
			code.myTab = Scenes.Rect(name + "Tab", tabs, 60 + 100 * tabs.childCount, 740, 90, 30).gameObject;
			code.myTab.AddComponent<Image>();
			code.myTab.AddComponent<Animator>();
			Host.Wire(code.myTab.AddComponent<Button>().onClick, code, "ShowMe");
			for (int i = 0; i < prefabs.Length; i++)
			{
				RectTransform icon = Scenes.Rect(prefabs[i].name + "Icon", panel.transform, 150, 650 - 60 * i, 160, 40);
				icon.gameObject.AddComponent<AudioSource>().clip = Host.MakeAudioClip("NoMore", 1f);
				PrefabClick click = icon.gameObject.AddComponent<PrefabClick>();
				click.codeBlockPrefab = prefabs[i];
				click.blockCount = 3;
				click.myCounter = Scenes.Label("Count", icon, "").gameObject;
				FindBlock find = Scenes.Rect("Find", icon, 240, 650 - 60 * i, 20, 20).gameObject.AddComponent<FindBlock>();
				find.gameObject.AddComponent<AudioSource>();
				Host.Wire(find.gameObject.AddComponent<Button>().onClick, find, "WasClicked");
			}
		}
	}
}
