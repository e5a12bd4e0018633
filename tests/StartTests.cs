// Starting the app: the first launch plays the opening into Home and saves, a later one resumes at
// Home, and a save of another version starts a new game.
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests {

	static string SaveFile => Path.Combine(Engine.FilesDir, "nsd.dat");
	static int Banners(string log) => log.Split("[Ad] banner").Length - 1;

	[Fact]
	public void FirstLaunchPlaysTheOpeningIntoHomeAndALaterOneResumesThere() {
		Assert.Equal(0, Banners(Play.Captured(() => { Play.Boot(); Play.Wait(1); }))); // the opening asks for it at its end
		Assert.Equal(Constants.SceneNames.Opening, Application.loadedLevelName);
		for (int i = 0; i < 100 && Application.loadedLevelName != Constants.SceneNames.Home; i++) {
			Host.Tap("Canvas/TouchArea");
			Play.Wait(0.5f);
		}
		Assert.Equal(Constants.SceneNames.Home, Application.loadedLevelName);
		Play.Wait(2);
		Assert.True(Play.Shown("Canvas/UI/Carton"));
		Host.Quit();
		var saved = IxbeVia.JsonUtil.BuildFromString<JsonType.MyInfo>(File.ReadAllText(SaveFile));
		Assert.Equal((int)Constants.TutorialState.Opening_End, saved.TutorialState);

		Assert.Equal(1, Banners(Play.Captured(() => { Play.Boot(keepSave: true); Play.Wait(2); })));
		Assert.Equal(Constants.SceneNames.Home, Application.loadedLevelName);
		Assert.Equal(Constants.TutorialState.Tutorial_1_RegisterCat_Start, NDUserData.Instance.GetTutorialState());
		Assert.True(Play.Shown("Canvas/MessageBox"));
	}

	[Fact]
	public void SaveOfAnotherVersionStartsANewGame() {
		Play.BootHome(d => d.AddMoney(500));
		Host.Quit();
		File.WriteAllText(SaveFile, File.ReadAllText(SaveFile).Replace("\"Version\":1", "\"Version\":0"));
		Play.Boot(keepSave: true);
		Play.Wait(1);
		Assert.Equal(Constants.SceneNames.Opening, Application.loadedLevelName);
		Assert.Equal(0, NDUserData.Instance.GetMoney());
	}
}
