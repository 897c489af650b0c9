/*
 * Drives the passport scene the way a player would and checks the screen, the shared temporary
 * settings and the files on disk. Open starts the scene and waits out the cover, Type fills page
 * 0's name, ToCropPage walks pages 0 to 4 on to the crop page 7, and Drag moves the crop guide.
 * Saved has to run before Open so that the scene starts with a stored passport. The checks read a
 * fresh UserSettings(0) to see what was saved.
 */
using System.IO;
using Passport;
using UnityEngine;
using Xunit;

public class PassportTests : GameTest
{
	const string Pages = "2D/Popup/contents/page";
	const string ChangeBtn = "3D/Passport/Page1/Front/changeBtn";

	// The scene, once the cover has turned (a second's wait, then a two-second turn).
	static void Open()
	{
		Start("Passport");
		Host.Wait(2f);
	}

	static GameObject Find(string path)
	{
		return GameObject.Find(path);
	}

	/// <summary>
	/// Gives the balloon's label text, or null once the balloon object no longer exists, so a test
	/// can check both a message and its disappearance.
	/// </summary>
	static string Balloon()
	{
		GameObject balloon = Find("2D/Chizuko/Balloon");
		return balloon == null ? null : balloon.GetComponentInChildren<UILabel>().text;
	}

	// The player types the name into its field and submits it.
	static void Type(string name)
	{
		Assert.Null(Scenes.Type(Pages + "0/NameValue", name));
		Host.Wait(1f);
	}

	// An existing passport of the current user, saved before the scene starts.
	static void Saved(string name, Texture2D photo)
	{
		UserSettings user = SharedSettings.currentUser;
		user.userId.name = name;
		user.userId.faceImage = photo;
		user.Synchronize();
	}

	// From page 0 with a name typed: the colour, the camera, its shot, on to the crop page.
	static void ToCropPage(string name, string colorBtn)
	{
		Type(name);
		Tap(Pages + "0/OKBtn");
		Tap(Pages + "1/" + colorBtn);
		Tap(Pages + "2/YesBtn");
		Tap(Pages + "3/TakeBtn");
		Tap(Pages + "4/OKBtn");
		Assert.NotNull(Find(Pages + "7"));
	}

	// A drag in screen pixels, from the centre of the screen.
	static void Drag(float dx, float dy)
	{
		Assert.Null(Scenes.Drag("512,384", (512f + dx) + "," + (384f + dy)));
	}

	[Fact]
	public void CreateWithAPhotoThenStartTheGame()
	{
		Open();
		// This is a first passport: there is no page-turn button yet and, once the popup opens, no
		// close button.
		Assert.Null(Find("2D/PageTurn/NextBtn"));
		Tap(ChangeBtn);
		Assert.Null(Find("2D/Popup/CloseBtn"));
		Tap(Pages + "0/GenderBtnF");
		ToCropPage("Hanako", "PinkBtn");
		Drag(100f, 50f);
		// The guide follows the drag only sideways: the 50-pixel vertical part leaves y at 0, and
		// z stays at -1.
		Assert.Equal(new Vector3(100f, 0f, -1f), Find(Pages + "7/PhotoGuide").transform.localPosition);
		Tap(Pages + "7/OKBtn");
		Tap(Pages + "5/YesBtn");
		Tap(Pages + "6/YesBtn");
		Assert.Equal("Hanako", Find("3D/Passport/Page1/Front/Contents/NameLabel").GetComponent<UILabel>().text);

		// These checks go through a new UserSettings(0), not the instance the scene worked with.
		UserSettings.UserId saved = new UserSettings(0).userId;
		Assert.Equal("Hanako", saved.name);
		Assert.Equal(UserSettings.UserId.Gender.Girl, saved.gender);
		Assert.Equal(UserSettings.UserId.CaseColor.Pink, saved.caseColor);
		Assert.True(File.Exists(Path.Combine(dataPath, "user_photo_0.png")));
		Assert.Equal(300, saved.faceImage.width);
		Assert.Equal(360, saved.faceImage.height);
		// The camera's red grows from left to right: the crop starts 270 pixels in (the guide 100 right of the middle).
		Assert.InRange(saved.faceImage.GetPixel(0, 0).r, 269f / 639f, 271f / 639f);
		Assert.True(new CommonSettings(true).doneTutorial);

		Tap("2D/Chizuko/StartGameBtn");
		WaitForScene("Title");
	}

	[Fact]
	public void ChangeTheNameAfterClosingOnTheCropPage()
	{
		Saved("Taro", null);
		Open();
		// With a stored passport the front button reads Change and opens page 10 instead of page
		// 0.
		Assert.Equal("Change", Find(ChangeBtn + "/BtnLabel").GetComponent<UILabel>().text);
		Tap(ChangeBtn);
		Tap(Pages + "10/FixBtn");
		ToCropPage("Jiro", "BlueBtn");
		Tap("2D/Popup/CloseBtn");
		Assert.Equal("Taro", new UserSettings(0).userId.name);

		Tap(ChangeBtn);
		// Reopening starts again from page 10, not from the crop page that was closed, and the
		// name field is refilled with the stored name.
		Assert.NotNull(Find(Pages + "10"));
		Assert.Null(Find(Pages + "7"));
		Tap(Pages + "10/FixBtn");
		Assert.Equal("Taro", Find(Pages + "0/NameValue").GetComponent<UILabel>().text);
		Type("Jiro");
		Tap(Pages + "0/OKBtn");
		Tap(Pages + "1/BlueBtn");
		Tap(Pages + "2/YesBtn");
		Tap(Pages + "3/LaterBtn");
		Tap(Pages + "6/YesBtn");
		Assert.Empty(Host.errors);
		Assert.NotNull(Find(ChangeBtn));
		Assert.Null(Find("2D/Chizuko/StartGameBtn"));
		Assert.Equal("Jiro", new UserSettings(0).userId.name);
	}

	[Fact]
	public void ResetWipesTheUserAndThePassportIsMadeAgain()
	{
		Texture2D photo = new Texture2D(300, 360);
		Saved("Taro", photo);
		Open();
		Assert.NotNull(Find("3D/Passport/Page1/Front/Contents/PhotoFrame/Photo"));
		Tap(ChangeBtn);
		Tap(Pages + "10/StartOverBtn");
		Tap(Pages + "11/YesBtn");
		// Start over on page 10, confirmed on page 11, empties the stored name and deletes the
		// photo file. It then reopens page 0 with no close button, as for a first passport.
		Assert.Equal("", new UserSettings(0).userId.name);
		Assert.False(File.Exists(Path.Combine(dataPath, "user_photo_0.png")));
		Assert.NotNull(Find(Pages + "0"));
		Assert.Null(Find("2D/Popup/CloseBtn"));

		Type("Ken");
		Tap(Pages + "0/OKBtn");
		Tap(Pages + "1/WhiteBtn");
		Tap(Pages + "2/YesBtn");
		Tap(Pages + "3/LaterBtn");
		Tap(Pages + "6/YesBtn");
		Assert.NotNull(Find("2D/Chizuko/StartGameBtn"));
		Assert.NotNull(Find("3D/Passport/Page1/Front/Contents/PhotoFrame/DefaultPhotoEN"));
		Assert.Null(Find("3D/Passport/Page1/Front/Contents/PhotoFrame/Photo"));
	}

	[Fact]
	public void TurnToTheLastPageAndBack()
	{
		Saved("Taro", null);
		Open();
		Transform page1 = Find("3D/Passport/Page1").transform;
		Assert.Equal(page1, Find("3D/Passport/Page1/Back").transform.parent);
		Tap("2D/PageTurn/NextBtn");
		Host.Wait(2f);
		// After the two-second turn, Page1 lies flipped 180 degrees about x. The last page has no
		// next button, and the front's change button is hidden.
		Assert.Equal(Quaternion.Euler(-180f, 0f, 0f), page1.localRotation);
		Assert.Null(Find("2D/PageTurn/NextBtn"));
		Assert.Null(Find(ChangeBtn));
		Tap("2D/PageTurn/PrevBtn");
		Host.Wait(2f);
		Assert.Equal(Quaternion.identity, page1.localRotation);
		Assert.NotNull(Find(ChangeBtn));
	}

	[Fact]
	public void NameChecks()
	{
		Open();
		Tap(ChangeBtn);
		// Each case is typed over the previous one. A rejected name keeps page 0 open and shows
		// its message in the balloon; seventeen letters and nine kana are both too long.
		foreach (string[] c in new[] {
			new[] { " ", "Please type your name." },
			new[] { "Taro!", "Please use only letters and numbers." },
			new[] { "abcdefghijklmnopq", "That name is too long." },
			new[] { "あいうえおかきくけ", "That name is too long." } })
		{
			Type(c[0]);
			Tap(Pages + "0/OKBtn");
			Assert.Equal(c[1], Balloon());
			Assert.NotNull(Find(Pages + "0"));
		}
		Host.Wait(3f);
		Assert.Null(Balloon());
		Type("あいうえおかきく");
		Tap(Pages + "0/OKBtn");
		Assert.Equal("あいうえおかきく", PassportTemporarySettings.shared.name);
		Assert.NotNull(Find(Pages + "1"));
	}

	[Fact]
	public void TheCropGuideStaysInsideTheShot()
	{
		Open();
		Tap(ChangeBtn);
		ToCropPage("Taro", "WhiteBtn");
		Drag(-1000f, 1000f);
		// The crop's left edge sits at the guide's x plus 170 pixels into the shot: 100 gives 270
		// in the first test. A far drag stops the guide at -170, which puts the edge at column 0,
		// where the red is 0.
		Assert.Equal(new Vector3(-170f, 0f, -1f), Find(Pages + "7/PhotoGuide").transform.localPosition);
		Tap(Pages + "7/OKBtn");
		Assert.Equal(0f, PassportTemporarySettings.shared.trimedTexture.GetPixel(0, 0).r);
	}
}
