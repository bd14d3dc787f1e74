// The start: plays the host's part as Unity's player would - loads the main menu, runs the game's frames, clicks the
// first level's tile, and in the level presses the key Loop's program answers, printing what the game does.
using System;
using UnityEngine;
using UnityEngine.Hosting;

public static class Program
{
	static void Say(string line)
	{
		Console.WriteLine("== " + line);
	}

	public static void Main()
	{
		Host.Reset();
		Host.Quiet = true;
		Scenes.RegisterAll();
		Host.LoadFirstScene("MainMenu");
		Host.RunSeconds(2f);
		GameManager manager = GameObject.Find("GameManager").GetComponent<GameManager>();
		Say("MainMenu: player " + manager.playerID + ", violum purse " + manager.violumPurse + ", levels completed " + manager.completedLevels.Count + ", unlocked up to level " + manager.unlockedLevel);
		Say("LevelOne tile locked: " + GameObject.Find("LevelOne").GetComponent<LevelBox>().locked.activeSelf);

		Host.Click("LevelOne");
		Host.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "LevelOne", 10f);
		Say("scene loaded: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " (sceneToStart " + manager.sceneToStart + ", levelToStart " + manager.levelToStart + ")");
		Host.RunSeconds(4f);

		Transform loop = GameObject.Find("Loop").transform;
		CodeBlockCodeHolder program = GameObject.Find("KeyPress").GetComponent<CodeBlockCodeHolder>();
		Say("Loop's program: on Right " + string.Join(", ", program.actions.ConvertAll(a => a.action + " " + a.value)));
		Vector3 before = loop.position;
		Host.PressKey(KeyCode.RightArrow);
		Host.RunFrames(3);
		Host.ReleaseKey(KeyCode.RightArrow);
		Host.RunSeconds(2f);
		Say("Loop moved from " + before + " to " + loop.position);

		UnityEngine.UI.Text percent = GameObject.Find("SceneManagment").GetComponent<SceneManagement>().saveProgress.transform.Find("Percent").GetComponent<UnityEngine.UI.Text>();
		Host.Click("Save Button");
		Host.RunUntil(() => percent.text == "100%", 5f);
		Say("Save button: " + percent.text + ", saved level " + PlayerPrefs.GetString("MainSavedLevel") + ", files:");
		foreach (string file in System.IO.Directory.GetFiles(Application.persistentDataPath, manager.playerID + "MainLevelsLevelOne*"))
			Say("  " + file);
		foreach (Exception error in Host.Errors)
			Say("error: " + error.Message);
	}
}
