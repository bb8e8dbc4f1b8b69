/*
 * Tests for the garage, back button, mission map, options toggles, scenery scripts and skid marks,
 * each built by Scenes on a fresh World. Every test resets World, either directly or through
 * Play.Garage or Map, so saved prefs and the scene start empty. It then steps frames, clicks rects
 * through Scenes.Click and reads the results from PlayerPrefs, World.Level, PlayServices.sent, the
 * played sounds and component fields. PlayerPrefs, World and several statics are shared, so these
 * tests depend on Play's assembly attribute that turns off parallel runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void GarageBuysPaintsAndSelectsTheCarAndTheCorvetteIsFree()
	{
		// Play.Garage steps one frame so the scene wakes; cars[1] is the car on show and must
		// start locked.
		var cars=Play.Garage(6000);
		var car=cars[1].GetComponent<CarLocked>();
		var credits=Play.Find<GUIText>("CreditManager");
		Assert.True(car.locked);
		Assert.Equal("6000",credits.text);
		// Select buys the car: 6000 credits less a price of 5000 leaves 1000, both in prefs and in
		// the credits text, and "Unlocked" is stored under the car's name.
		Scenes.Click(Scenes.Select);
		Assert.False(car.locked);
		Assert.Equal((1000, "1000", "Unlocked"),(PlayerPrefs.GetInt("Money"), credits.text, PlayerPrefs.GetString("McLaren")));
		// On a first purchase both achievements go out, in this order, and nothing else is sent.
		Assert.Equal(new[] { "UnlockGarage", "UnlockMcLaren" },Play.Find<PlayServices>("PlayServices").sent);
		Assert.Equal("Buy",Camera.main.audio.played.Last().name);
		// Next moves the paint from index 0 to 1 and applies it to the body at once.
		Scenes.Click(Scenes.Next);
		Assert.Equal(Scenes.Paints[1],car.Body.color);
		// A second Select on an owned car saves the paint, the index and the has-car flag, sets
		// the static car choice and loads "Menu".
		Scenes.Click(Scenes.Select);
		Assert.Equal("Menu",World.Level);
		Assert.Equal((1, 1, 1),(PlayerPrefs.GetInt("McLaren_Color"), PlayerPrefs.GetInt("SelectedIndex"), PlayerPrefs.GetInt("HasCar")));
		Assert.Equal(("McLaren", 1),(GameManager.CarName, CarActivator.PlayerIndex));

		// The other car is switched on and given one frame to run; it must come up unlocked with
		// no purchase.
		cars[0].SetActive(true);
		World.Step();
		Assert.False(cars[0].GetComponent<CarLocked>().locked);
	}

	[Fact]
	public void PurchaseNeedsTheFullPriceOfTheCurrentCreditsAndSendsEachAchievementOnce()
	{
		// 4999 is one credit short, so Select only plays the "Click" sound and leaves the money
		// alone.
		var car=Play.Garage(4999)[1].GetComponent<CarLocked>();
		Scenes.Click(Scenes.Select);
		Assert.True(car.locked);
		Assert.Equal(4999,PlayerPrefs.GetInt("Money"));
		Assert.Equal("Click",Camera.main.audio.played.Last().name);

		// With exactly 5000 the purchase goes through to 0. Because the two achievement keys are
		// already "Done", nothing is sent.
		car=Play.Garage(5000)[1].GetComponent<CarLocked>();
		PlayerPrefs.SetString("1stCar","Done");
		PlayerPrefs.SetString("McLarenBought","Done");
		Scenes.Click(Scenes.Select);
		Assert.False(car.locked);
		Assert.Equal(0,PlayerPrefs.GetInt("Money"));
		Assert.Empty(Play.Find<PlayServices>("PlayServices").sent);

		// The second car gets its own name and a price of 5000, and one frame lets it wake before
		// it is hidden again.
		var cars=Play.Garage(6000);
		var other=cars[0].GetComponent<CarLocked>();
		other.CarName="Viper";
		other.CarPrice=5000;
		cars[0].SetActive(true);
		World.Step();
		cars[0].SetActive(false);
		Scenes.Click(Scenes.Select);
		cars[1].SetActive(false);
		cars[0].SetActive(true);
		// After the first purchase (6000 to 1000), the Viper fails to buy. This shows the price is
		// checked against the credits left now, not the 6000 from scene start.
		Scenes.Click(Scenes.Select);
		Assert.True(other.locked);
		Assert.Equal(1000,PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void PaintWrapsBothWaysAndTheSavedPaintReturnsOnEnable()
	{
		var cars=Play.Garage(0);
		cars[1].SetActive(false);
		cars[0].SetActive(true);
		World.Step();
		var car=cars[0].GetComponent<CarLocked>();
		// With three paints, Prev from index 0 wraps to 2 and Next from 2 wraps back to 0.
		Scenes.Click(Scenes.Prev);
		Assert.Equal((2, Scenes.Paints[2]),(car.ColorIndex, car.Body.color));
		Scenes.Click(Scenes.Next);
		Assert.Equal((0, Scenes.Paints[0]),(car.ColorIndex, car.Body.color));

		// No frame is stepped after re-enabling, so the saved paint must already be back when the
		// object is switched on.
		PlayerPrefs.SetInt("Corvette_Color",1);
		cars[0].SetActive(false);
		cars[0].SetActive(true);
		Assert.Equal((1, Scenes.Paints[1]),(car.ColorIndex, car.Body.color));
	}

	[Fact]
	public void BackButtonClosesTheCarListOnTheSelectedCarOrTheColourPanel()
	{
		var cars=Play.Garage(6000);
		Scenes.Click(Scenes.Select);
		// A click on this fixed rect must make the back button play "Hide".
		Scenes.Click(new Rect(576,540,200,100));
		var back=Play.Find<BackButton>("BackButton");
		Assert.Equal("Hide",back.animation.playing);
		Scenes.Click(Scenes.Select);
		cars[0].SetActive(true);
		// With both cars shown, OnClick must leave only the selected car and its specs on, close
		// the list and show the exit and other objects.
		back.SendMessage("OnClick");
		Assert.Equal(new[] { false, true },cars.Select(c => c.activeSelf));
		Assert.Equal(new[] { false, true },back.CarSpecs.Select(c => c.activeSelf));
		Assert.False(back.Cars.activeSelf);
		Assert.Equal(("Show", "Show"),(back.ExitButton.animation.playing, back.OtherObj.animation.playing));

		// With myCondition set, OnClick closes the colour panel instead and leaves the car list
		// open.
		back.Cars.SetActive(true);
		back.gameObject.SendMessage("myCondition",true);
		back.SendMessage("OnClick");
		Assert.False(back.ColorsGO.activeSelf);
		Assert.True(back.Cars.activeSelf);
	}

	/// <summary>
	/// Stores the given win flags before the map is built, then runs one second so the map has set
	/// itself up.
	/// </summary>
	static BlinkGlow[] Map (params (string key, string value)[] won)
	{
		World.Reset();
		foreach(var (key, value) in won) PlayerPrefs.SetString(key,value);
		var map=Scenes.MissionMap();
		World.Run(1);
		return map;
	}

	static bool[] Enabled (BlinkGlow[] map)
	{
		return map.Select(e => e.GetComponent<UIButton>().isEnabled).ToArray();
	}

	[Fact]
	public void MissionMapOpensTheFirstEnemyThenEachAfterAWinAndABossWinAdvancesTheMission()
	{
		// With nothing won, only the first entry is enabled, blinking and tagged "Available"; the
		// second entry's collider is off too.
		var map=Map();
		Assert.Equal(new[] { true, false, false },Enabled(map));
		Assert.Equal(("Blink", "Enemy1", "Available"),(map[0].animation.playing, map[0].EnemyObj.name, map[0].EnemyObj.tag));
		Assert.False(map[1].GetComponent<BoxCollider>().enabled);

		// One win opens the next entry and moves the blink there, off the first.
		map=Map(("Enemy1", "Win"));
		Assert.Equal(new[] { true, true, false },Enabled(map));
		Assert.Equal(("Blink", "Enemy2"),(map[1].animation.playing, map[1].EnemyObj.name));
		Assert.Null(map[0].animation.playing);

		// A boss win opens every entry and raises Mission from 0 to 1.
		map=Map(("Enemy1", "Win"), ("Enemy2", "Win"), ("Boss1", "Win"));
		Assert.Equal(new[] { true, true, true },Enabled(map));
		Assert.Equal(1,PlayerPrefs.GetInt("Mission"));

		// With Mission already 1 and no wins saved, none of these three entries is enabled.
		World.Reset();
		PlayerPrefs.SetInt("Mission",1);
		map=Scenes.MissionMap();
		World.Run(1);
		Assert.Equal(new[] { false, false, false },Enabled(map));
	}

	[Fact]
	public void OptionsMuteMusicAndFxAndKeepOneQualityChecked()
	{
		World.Reset();
		var toggles=Scenes.Options();
		World.Step();
		var music=GameObject.Find("AdvertisementManager").audio;
		var fx=GameObject.Find("GUI").audio;
		// The first toggle mutes the music source and shows the "Unchecked" material; toggling it
		// again unmutes before the second toggle mutes only the effects.
		toggles[0].SendMessage("Toggle");
		Assert.True(music.mute);
		Assert.Equal("Unchecked",toggles[0].renderer.material.name);
		toggles[0].SendMessage("Toggle");
		toggles[1].SendMessage("Toggle");
		Assert.True(fx.mute && !music.mute);

		// Toggles 2 to 4 are the quality levels. Toggling the checked "High" again does not leave
		// none checked: it moves to "Medium" and level 1.
		toggles[2].SendMessage("Toggle");
		Assert.Equal(("High", 2),(QualityManager.Quality, QualitySettings.GetQualityLevel()));
		Assert.Equal(new[] { true, false, false },toggles.Skip(2).Select(t => t.Checked));
		toggles[2].SendMessage("Toggle");
		Assert.Equal(("Medium", 1),(QualityManager.Quality, QualitySettings.GetQualityLevel()));
		Assert.Equal(new[] { false, true, false },toggles.Skip(2).Select(t => t.Checked));
	}

	[Fact]
	public void SceneryOrbitsRotatesScrollsAndTypes()
	{
		World.Reset();
		var car=Scenes.Make("Car");
		var orbit=Scenes.Make("Cam").AddComponent<CarCamAround>();
		orbit.target=car.transform;
		var sign=Scenes.Make("Sign").AddComponent<Rotate>();
		sign.speed=new Vector3(0,90,0);
		var road=Scenes.Make("Road");
		road.AddComponent<Renderer>().material=new Material();
		var scroll=road.AddComponent<SetScrollSpeed>();
		scroll.speed=2;
		scroll.flipDirection=true;
		var story=Scenes.Make("Story");
		story.AddComponent<GUIText>();
		story.AddComponent<AudioSource>();
		var typer=story.AddComponent<TypeWritter>();
		typer.myText="Go";
		typer.sound=new AudioClip();
		World.Step();
		// The sign's yaw is taken after the first frame, so the two seconds that follow turn it by
		// 90 degrees a second, that is 180.
		var yaw=sign.transform.eulerAngles.y;
		World.Run(2);

		// The camera is expected near a point 5 units from the origin at yaw -45 - rot*30. Its
		// height is checked separately, within 0.5 to 1.25.
		var orbitPoint=-(Quaternion.Euler(0,-45-orbit.rot*30,0)*Vector3.forward*5);
		orbitPoint.y=orbit.transform.position.y;
		Assert.True((orbit.transform.position-orbitPoint).magnitude<0.5f);
		Assert.InRange(orbitPoint.y,0.5f,1.25f);
		// Facing the origin means its forward vector is the opposite of its normalized position,
		// so the sum is about zero.
		Assert.Equal(0,(orbit.transform.rotation*Vector3.forward+orbit.transform.position.normalized).magnitude,2);
		Assert.Equal(Mathf.Repeat(yaw+180,360),sign.transform.eulerAngles.y,2);
		// With flipDirection set, the timer runs backward: -speed*time, for example -2*2.04 =
		// -4.08.
		Assert.Equal(-2*Time.time,road.GetComponent<Renderer>().material.GetFloat("_EnvTimer"),3);
		// Typing "Go" shows the full text and plays the sound once per character, twice.
		Assert.Equal(("Go", 2),(story.GetComponent<GUIText>().text, story.audio.played.Count));
	}

	[Fact]
	public void SkidMarkSitsAtTheGroundAndSwitchesOnAbove08AndOffAt075()
	{
		Play.Race();
		var skid=Play.Player.GetComponentsInChildren<SkidMarks>()[0];
		var wheel=skid.CorrespondingCollider;
		// Lifting the wheel to a height of 2 must put the skid at 1.8 after one frame.
		Assert.Equal(new Vector3(0,0.4f,-6),skid.transform.position);
		wheel.transform.position=new Vector3(0,2,-6);
		World.Step();
		Assert.Equal(new Vector3(0,1.8f,-6),skid.transform.position);
		// Hysteresis: the mark turns on above 0.8, stays on at 0.78 and turns off at 0.75. At 0.78
		// it then stays off.
		foreach(var (slip, on) in new[] { (0.81f, true), (0.78f, true), (0.75f, false), (0.78f, false) }){
			wheel.sidewaysSlip=slip;
			World.Step();
			Assert.Equal(on,skid.skidMarkPrefab.activeSelf);
		}
	}
}
