using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
	public class ProfileTests : GameTest
	{
		[Fact]
		public void ProfileIsCreatedSelectedWithItsDataAndDeleted()
		{
			ES2.Save(40, "Player1violumPurse.txt?tag=violumPurse");
			ES2.Save(new List<string> { "Song1" }, "Player1songsList.txt?tag=songsList");
			ES2.Save(new List<string> { "LevelOne", "LevelTwo" }, "Player1completedLevels.txt?tag=completedLevels");
			Directory.CreateDirectory(Path.Combine(dataPath, "Player1", "MainLevels", "LevelOne"));
			ES2.Save(7, "Player2violumPurse.txt?tag=violumPurse");
			ES2.Save(new List<string> { "Player1" }, "Player2CustomLevelsPlayer1sceneManager.txt?tag=sceneManagerPlayer1"); // Player2's own level "Player1"
			StartMenu();
			var gm = GameObject.Find("GameManager").GetComponent<GameManager>();
			var loop = GameObject.Find("Loop").GetComponent<MeshRenderer>();
			Assert.Equal("Click to log in", Label("CurrentText"));

			Host.Click("CurrentUserPanel");
			Assert.False(loop.enabled);
			Host.Click("Player1");
			Assert.Equal("Player 1", GameObject.Find("UserName").GetComponent<InputField>().text);
			Host.Click("Next");
			GameObject.Find("UserName").GetComponent<InputField>().text = "Ada";
			Host.Click("Save");
			Assert.Equal("Ada", PlayerPrefs.GetString("Player1"));
			Assert.Equal(2, PlayerPrefs.GetInt("Player1Image"));
			Assert.Equal("Ada", Label("Player1"));
			Assert.Equal("Switch", GameObject.Find(Slots + "Player1/Image").GetComponent<Image>().sprite.name);

			Host.Click("Player1");
			Assert.Equal("Player1", gm.playerID);
			Assert.Equal(40, gm.violumPurse);
			Assert.Equal(new[] { "Song1" }, gm.songsList);
			Assert.Equal(new[] { "LevelOne", "LevelTwo" }, gm.completedLevels);
			Assert.Equal(3, gm.unlockedLevel);
			Assert.Equal("Ada", Label("CurrentText"));
			Assert.Equal("Switch", GameObject.Find("CurrentImage").GetComponent<Image>().sprite.name);
			Assert.Null(GameObject.Find("LocalUserPanel"));
			Assert.True(loop.enabled);

			Host.Click("CurrentUserPanel");
			Host.Click(Slots + "Player1/Edit");
			Host.Click("Delete");
			Assert.Equal("Ada", Label("DeleteName"));
			GameObject.Find("Sure").GetComponent<Dropdown>().value = 0;
			Host.Click("Confirm");
			Host.RunSeconds(1.1f);
			Assert.Equal("", PlayerPrefs.GetString("Player1"));
			Assert.Equal(0, PlayerPrefs.GetInt("Player1Image"));
			Assert.Empty(Directory.GetFileSystemEntries(dataPath, "Player1*"));
			Assert.True(File.Exists(Path.Combine(dataPath, "Player2violumPurse.txt")));
			Assert.True(File.Exists(Path.Combine(dataPath, "Player2CustomLevelsPlayer1sceneManager.txt")));
			Assert.Equal("", gm.playerID);
			Assert.Equal("click to log in", Label("CurrentText"));
			Assert.Null(GameObject.Find("ReallyDelete"));
			Assert.Null(GameObject.Find("BuildUserPanel"));
			Assert.Equal("Player 1", Label("Player1"));
			Assert.Equal("cog", GameObject.Find(Slots + "Player1/Image").GetComponent<Image>().sprite.name);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AvatarsWrapCancelKeepsNothingAndDeleteNeedsYes()
		{
			PlayerPrefs.SetString("Player2", "Bo");
			PlayerPrefs.SetInt("Player2Image", 3);
			ES2.Save(7, "Player2violumPurse.txt?tag=violumPurse");
			StartMenu();
			Host.Click("CurrentUserPanel");
			Host.Click(Slots + "Player1/Edit");
			Host.Click("Previous");
			Assert.Equal("Bot", GameObject.Find("UserImage").GetComponent<Image>().sprite.name);
			Host.Click("Next");
			Assert.Equal("Loop", GameObject.Find("UserImage").GetComponent<Image>().sprite.name);
			GameObject.Find("UserName").GetComponent<InputField>().text = "Cy";
			Host.Click("Cancel");
			Assert.Equal("", PlayerPrefs.GetString("Player1"));
			Assert.Equal("Player 1", Label("Player1"));

			Host.Click(Slots + "Player2/Edit");
			Assert.Equal("Bot", GameObject.Find("UserImage").GetComponent<Image>().sprite.name);
			Host.Click("Delete");
			Host.Click("Confirm");
			Host.RunSeconds(1.1f);
			Assert.Equal("fail", GameObject.Find("ReallyDelete").GetComponent<AudioSource>().clip.name);
			Assert.Equal("Bo", PlayerPrefs.GetString("Player2"));
			Assert.True(File.Exists(Path.Combine(dataPath, "Player2violumPurse.txt")));
			Assert.Empty(Host.Errors);
		}

		const string Slots = "Canvas/LocalUserPanel/";

		static string Label(string name)
		{
			return GameObject.Find(name).GetComponentInChildren<Text>().text;
		}

		// The main menu's profile panels as the scene holds them: the current player, the four local slots (a cog
		// picture when empty), the panel that builds a player and the delete confirmation.
		static void StartMenu()
		{
			PlayerPrefs.SetString("updated", "yesUpdated");
			Host.RegisterScene("MainMenu", () =>
			{
				var pics = new List<Sprite> { Host.MakeSprite("cog"), Host.MakeSprite("Loop"), Host.MakeSprite("Switch"), Host.MakeSprite("Bot") };
				Make<GameManager>("GameManager").playerID = "";
				GameObject loop = Make<MeshRenderer>("Loop").gameObject;
				Transform canvas = Make<Canvas>("Canvas").transform;
				var current = Make<CurrentUserPanel>("CurrentUserPanel", canvas);
				current.currentImage = Make<Image>("CurrentImage", current.transform).gameObject;
				current.currenText = Make<Text>("CurrentText", current.transform).gameObject;
				current.userPics = pics;
				GameObject local = Make("LocalUserPanel", canvas, false), build = Make("BuildUserPanel", canvas, false), del = Make("ReallyDelete", canvas, false);
				local.AddComponent<NotificationBox>().Loop = loop;
				current.LocalUserPanel = local;
				Host.Wire(current.gameObject.AddComponent<Button>().onClick, local, "SetActive", true);
				for (int i = 1; i <= 4; i++)
				{
					var slot = Make<UserPanelScript>("Player" + i, local.transform);
					slot.playerNumber = "Player " + i;
					slot.imageBox = Make<Image>("Image", slot.transform).gameObject;
					Make<Text>("Label", slot.transform);
					slot.localUsersPanel = local;
					slot.buildUserPanel = build;
					slot.currentImage = current.currentImage;
					slot.currentText = current.currenText;
					slot.userPics = pics;
					Host.Wire(slot.gameObject.AddComponent<Button>().onClick, slot, "PlayerSelected");
					Host.Wire(Make<Button>("Edit", slot.transform).onClick, slot, "EditPlayer");
				}
				var create = build.AddComponent<CreateUserPanel>();
				build.AddComponent<NotificationBox>().Loop = loop;
				create.reallyDelete = del;
				create.localUserPanel = local;
				create.userImage = Make<Image>("UserImage", build.transform).gameObject;
				create.userName = Make<InputField>("UserName", build.transform).gameObject;
				create.userPics = pics.GetRange(1, 3);
				foreach (var b in new[] { ("Next", "nextImage"), ("Previous", "previousImage"), ("Save", "CloseSaveBuildUser"), ("Cancel", "CloseNoSave"), ("Delete", "DeleteUser") })
					Host.Wire(Make<Button>(b.Item1, build.transform).onClick, create, b.Item2);
				var confirm = del.AddComponent<ReallyDeleteConfirm>();
				del.AddComponent<AudioSource>();
				confirm.currentUserPanel = current.gameObject;
				confirm.currentImage = current.currentImage;
				confirm.currentText = current.currenText;
				confirm.userImage = Make<Image>("DeleteImage", del.transform).gameObject;
				confirm.userName = Make<Text>("DeleteName", del.transform).gameObject;
				var sure = Make<Dropdown>("Sure", del.transform);
				sure.options.Add(new Dropdown.OptionData("Yes"));
				sure.options.Add(new Dropdown.OptionData("No"));
				sure.value = 1;
				confirm.dDown = sure.gameObject;
				confirm.buildUser = build;
				confirm.success = Host.MakeAudioClip("success", 0.5f);
				confirm.fail = Host.MakeAudioClip("fail", 0.5f);
				Host.Wire(Make<Button>("Confirm", del.transform).onClick, confirm, "ReallyDelete");
			});
			Host.LoadFirstScene("MainMenu");
			Host.RunFrames(1);
		}
	}
}
