/*
 * Builds each scene from the game's components, with the names, tags and field values that its
 * scripts look up, and fakes the physics that the race needs. The public Rects are shared between
 * the builders, which hand them to the scripts as GUI places, and Click and Shown, which press a
 * place and read the labels drawn there. Race builds the track and inactive cars. Drive then moves
 * whichever tagged cars are active, each step before World.Step runs the frame.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: each scene built from the project's classes, with the objects, tags, names
/// and fields that the engine's scene would hold, and the cars moved as physics would move them.
/// Build a scene after World.Reset or World.Load; it wakes on the first World.Step.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Click presses the centre of a rect, so Select here is pressed at (1100, 450).
	/// </summary>
	public static readonly Rect Next=new Rect(800,540,100,100), Prev=new Rect(450,540,100,100), Select=new Rect(1000,400,200,100);
	public static readonly Rect Speed=new Rect(1080,680,100,50), Gear=new Rect(1080,740,100,40), Timer=new Rect(560,20,160,40);
	public static readonly Rect Name1=new Rect(90,20,150,40), Name2=new Rect(90,70,150,40), Countdown=new Rect(540,300,200,100);
	public static readonly Rect Help=new Rect(1180,10,90,90), Pause=new Rect(1080,10,90,90), Resume=new Rect(490,300,300,90);
	public static readonly Rect MainMenu=new Rect(490,420,300,90), Menu=new Rect(400,550,200,90), Post=new Rect(680,550,200,90);
	public static readonly Color[] Paints={ new Color(1,0,0), new Color(0,0,1), new Color(1,1,0) };

	public static GameObject Make (string name, Transform parent=null, string tag="Untagged")
	{
		var go=new GameObject(name) { tag=tag };
		go.transform.parent=parent;
		return go;
	}

	static Texture2D Tex (string name) { return new Texture2D { name=name }; }

	static GUISkin Skin ()
	{
		// Each skin carries five blank custom styles, indices 0 to 4.
		return new GUISkin { customStyles=Enumerable.Range(0,5).Select(i => new GUIStyle()).ToArray() };
	}

	/// <summary>The garage: the McLaren shown for sale, the Corvette beside it (inactive).</summary>
	public static GameObject[] Garage ()
	{
		Make("PlayServices").AddComponent<PlayServices>();
		var credits=Make("CreditManager");
		credits.AddComponent<GUIText>();
		credits.AddComponent<CreditManager>();
		// The Corvette is car 0 at price 0 and the McLaren is car 1 at 5000. The McLaren is the
		// only one left active, so it is the car shown and orbited.
		var cars=new[] { GarageCar("Corvette",0,0), GarageCar("McLaren",1,5000) };
		cars[0].SetActive(false);
		var specs=new[] { Make("CorvetteSpecs"), Make("McLarenSpecs") };
		specs[0].SetActive(false);

		var back=Make("BackButton");
		back.AddComponent<Animation>();
		var button=back.AddComponent<BackButton>();
		button.Cars=Make("Cars");
		button.ColorsGO=Make("Colors");
		(button.ExitButton=Make("ExitButton")).AddComponent<Animation>();
		(button.OtherObj=Make("Title")).AddComponent<Animation>();
		button.OtherAnim="Show";
		button.CarInUse=cars;
		button.CarSpecs=specs;

		var cam=Camera(back);
		cam.AddComponent<CarCamAround>().target=cars[1].transform;
		return cars;
	}

	static GameObject GarageCar (string name, int index, int price)
	{
		var car=Make(name);
		car.AddComponent<Renderer>().material=new Material();
		var c=car.AddComponent<CarLocked>();
		c.CarName=name;
		c.CarIndex=index;
		c.CarPrice=price;
		c.Body=car.GetComponent<Renderer>().material;
		c.Colors=Paints;
		c.ColorButtons=Paints.Select((p,i) => Tex("Paint"+i)).ToArray();
		c.mySkin=Skin();
		c.ColorButton=new GUIStyle();
		c.NextR=Next;
		c.PrevR=Prev;
		c.SelectR=Select;
		c.Lock=Tex("Lock");
		return car;
	}

	static GameObject Camera (GameObject back)
	{
		var cam=Make("Main Camera",null,"MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		var sounds=cam.AddComponent<MenuCamera>();
		sounds.ClickSound=new AudioClip { name="Click" };
		sounds.BuySound=new AudioClip { name="Buy" };
		sounds.Back=back;
		return cam;
	}

	/// <summary>
	/// The race: one lap of five markers and four trigger checkpoints, checkpoint 0 the start line
	/// just ahead of the grid. Two player cars and two rivals, switched on by CarActivator.
	/// </summary>
	public static void Race ()
	{
		var route=Make("_WayPoints");
		var marks=new[] { new Vector3(0,0,20), new Vector3(0,0,100), new Vector3(60,0,100), new Vector3(60,0,0), new Vector3(0,0,0) };
		// Markers run WP0 to WP4 in lap order: up the z axis to 20 and then 100, across to x 60,
		// back down to z 0 and home to the origin.
		for(int i=0;i<marks.Length;i++) Make("WP"+i,route.transform).transform.position=marks[i];
		var gates=new[] { new Vector3(0,0,5), new Vector3(30,0,100), new Vector3(60,0,50), new Vector3(30,0,0) };
		var checkpoints=new Transform[gates.Length];
		for(int i=0;i<gates.Length;i++){
			var gate=Make("CP"+i);
			gate.transform.position=gates[i];
			var box=gate.AddComponent<BoxCollider>();
			box.isTrigger=true;
			// Even gates sit on legs driven along z and are wide in x, while odd gates sit on legs
			// along x and are wide in z. Either way, each gate spans the road across the direction
			// of travel.
			box.size=i%2==0?new Vector3(24,6,4):new Vector3(4,6,24);
			checkpoints[i]=gate.transform;
		}
		Make("Up").AddComponent<GUITexture>().pixelInset=new Rect(1150,520,128,128);
		Make("Down").AddComponent<GUITexture>().pixelInset=new Rect(150,668,128,128);
		Make("Banner",null,"Banner").AddComponent<AdMob>();
		Make("Fullscreen",null,"Fullscreen").AddComponent<AdMob>();
		Make("PlayServices").AddComponent<PlayServices>();

		var cam=Camera(null);
		var clips=cam.AddComponent<Animation>();
		// Indexing an Animation creates its state, so these lines set lengths that would otherwise
		// be 0.
		clips["CamAnimation"].length=2;
		clips["CamAnimation2"].length=1;
		clips.Play("CamAnimation");
		var starter=cam.AddComponent<Starter>();
		var skip=cam.AddComponent<StarterSkip>();
		// Starter and StarterSkip get the same count, place and skin.
		starter.countMax=skip.countMax=3;
		starter.r1=skip.r1=Countdown;
		starter.mySkin=skip.mySkin=Skin();
		cam.AddComponent<SmoothFollow>().enabled=false;
		cam.AddComponent<BlurEffect>().enabled=false;

		var players=new[] { PlayerCar("Corvette",checkpoints), PlayerCar("McLaren",checkpoints) };
		var rivals=new[] { RivalCar("Rival0"), RivalCar("Rival1") };
		Make("PlayerCars").AddComponent<CarActivator>().Cars=players;
		var ai=Make("RivalCars").AddComponent<CarActivator>();
		ai.Cars=rivals;
		ai.isAI=true;
	}

	static WheelCollider[] Wheels (GameObject car)
	{
		return new[] { "FL", "FR", "BL", "BR" }.Select(n => {
			var w=Make(n,car.transform).AddComponent<WheelCollider>();
			w.radius=0.4f;
			w.suspensionDistance=0.2f;
			// Wheels sit one radius, 0.4, above the car's position.
			w.transform.position=car.transform.position+new Vector3(0,0.4f,0);
			return w;
		}).ToArray();
	}

	static GameObject Car (string name, string tag, float x)
	{
		var car=Make(name,null,tag);
		// Every race car starts inactive, so FindWithTag, and with it Drive, sees only the cars
		// that are later switched on.
		car.SetActive(false);
		// Grid slots are 6 behind the origin, at x 0 for the player and x 5 for the rival, which
		// puts them 11 short of checkpoint 0.
		car.transform.position=new Vector3(x,0,-6);
		car.AddComponent<Rigidbody>();
		car.AddComponent<AudioSource>();
		return car;
	}

	static GameObject PlayerCar (string name, Transform[] checkpoints)
	{
		var car=Car(name,"Player",0);
		var w=Wheels(car);
		var drive=car.AddComponent<PlayerCar_Script>();
		drive.FrontLeftWheel=w[0];
		drive.FrontRightWheel=w[1];
		drive.BackLeftWheel=w[2];
		drive.BackRightWheel=w[3];
		drive.GearRatio=new[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
		// Skid marks go only on the rear wheels, indices 2 and 3.
		for(int i=2;i<4;i++){
			var skid=Make("Skid"+i,car.transform).AddComponent<SkidMarks>();
			skid.CorrespondingCollider=w[i];
			skid.skidMarkPrefab=Make("Mark",skid.transform);
		}

		var gui=car.AddComponent<CarGUI>();
		gui.mySkin=Skin();
		gui.SpeedoMeter=Tex("SpeedoMeter");
		gui.SpeedR=Speed;
		gui.GearR=Gear;
		gui.timerR=Timer;
		gui.UpRect=new Rect(20,20,60,40);
		gui.DownRect=new Rect(20,70,60,40);
		gui.Name1=Name1;
		gui.Name2=Name2;
		gui.HelpR=Help;
		gui.HelpInfo=Tex("HelpInfo");
		gui.PauseR=Pause;
		gui.ResumeR=Resume;
		gui.MainMenuR=MainMenu;
		gui.MenuR=Menu;
		gui.PostR=Post;
		gui.showWin=Tex("Win");
		gui.showLose=Tex("Lose");
		gui.TimeScreen=Tex("TimeTrial");
		car.AddComponent<CarCheckpoint>().checkPointArray=checkpoints;
		return car;
	}

	static GameObject RivalCar (string name)
	{
		var car=Car(name,"Enemy",5);
		var w=Wheels(car);
		var ai=car.AddComponent<AICar_Script>();
		ai.FrontLeftWheel=w[0];
		ai.FrontRightWheel=w[1];
		ai.BackLeftWheel=w[2];
		ai.BackRightWheel=w[3];
		return car;
	}

	/// <summary>
	/// Physics for one step: each car heads for its next marker at a speed that follows its rear
	/// wheels' torque, taking its wheels along; a kinematic body stays put.
	/// </summary>
	public static void Drive (float dt)
	{
		// Skip(1) drops the container's own Transform, which GetComponentsInChildren lists first,
		// leaving WP0 to WP4.
		var marks=GameObject.Find("_WayPoints").GetComponentsInChildren<Transform>().Skip(1).ToArray();
		foreach(var car in new[] { GameObject.FindWithTag("Player"), GameObject.FindWithTag("Enemy") }){
			if(car==null) continue;
			var body=car.GetComponent<Rigidbody>();
			var wheels=car.GetComponentsInChildren<WheelCollider>();
			var player=car.GetComponent<PlayerCar_Script>();
			// The count keeps rising past a lap, so the modulo wraps it: a car that has passed 7
			// markers heads for WP2.
			int passed=player!=null?player.myWayPoint:car.GetComponent<AICar_Script>().myWayPoint;
			var to=marks[passed%marks.Length].position-car.transform.position;
			to.y=0;
			// Target speed is the rear-left torque divided by 4000, clamped to 0..40, and the Lerp
			// moves dt of the way there each step. The rival's 600 × 100 torque gives a target of
			// 15, closed 2% per 0.02 step, so the speed is 0.3 after the first step.
			float speed=body.isKinematic?0:Mathf.Lerp(body.velocity.magnitude,Mathf.Clamp(wheels[2].motorTorque/4000,0,40),dt);
			body.velocity=to.normalized*speed;
			// Turns the car only while it moves, to face the flattened direction to the marker.
			if(speed>0) car.transform.rotation=Quaternion.LookRotation(to);
			foreach(var t in car.GetComponentsInChildren<Transform>()) t.position=t.position+body.velocity*dt;
			// Rev count comes from rolling speed: 15 units/s on a 0.4 wheel is 15 / 2.513 × 60,
			// about 358 rpm.
			foreach(var w in wheels) w.rpm=speed/(2*Mathf.PI*w.radius)*60;
		}
	}

	/// <summary>The mission map: Enemy1, the first of mission 0, then Enemy2, then the boss.</summary>
	public static BlinkGlow[] MissionMap ()
	{
		var names=new[] { "Enemy1", "Enemy2", "Boss1" };
		var chain=names.Select(n => {
			var go=Make(n+"Button");
			go.AddComponent<Animation>();
			var anim=go.AddComponent<AnimSpeed>();
			anim.Anim="Blink";
			anim.Speed=1;
			go.AddComponent<UIButton>();
			// Each button starts with its collider off and a child tagged Locked.
			go.AddComponent<BoxCollider>().enabled=false;
			var glow=go.AddComponent<BlinkGlow>();
			glow.EnemyName=n;
			glow.EnemyObj=Make("Locked",go.transform,"Locked");
			return glow;
		}).ToArray();
		// Links Enemy1 to Enemy2 to Boss1 through NextEnemy. Only the first button is marked
		// first, and only the last is marked as the boss.
		chain[0].isFirst=true;
		chain[0].NextEnemy=chain[1].gameObject;
		chain[1].NextEnemy=chain[2].gameObject;
		chain[2].isBoss=true;
		return chain;
	}

	/// <summary>The options: music and FX on, quality Medium of Low, Medium and High.</summary>
	public static OptionToggle[] Options ()
	{
		// QualityManager.Quality looks names up here, so Medium is level 1.
		QualitySettings.names=new[] { "Low", "Medium", "High" };
		Make("GUI").AddComponent<AudioSource>();
		// These two AudioSources are the ones Program reads as the FX mute and the music mute.
		Make("AdvertisementManager").AddComponent<AudioSource>();
		Make("QualityManager").AddComponent<QualityManager>();
		var toggles=new[] { "Music", "FX", "High", "Medium", "Low" }.Select(n => {
			var go=Make(n);
			go.AddComponent<Renderer>();
			var t=go.AddComponent<OptionToggle>();
			t.CheckedMat=new Material { name="Checked" };
			t.UncheckedMat=new Material { name="Unchecked" };
			// Music, FX and Medium start checked; High and Low start unchecked.
			t.Checked=n!="High" && n!="Low";
			t.Unchecked=!t.Checked;
			return t;
		}).ToArray();
		toggles[0].isMusic=true;
		toggles[1].isFX=true;
		toggles[2].isHigh=true;
		toggles[3].isMedium=true;
		toggles[4].isLow=true;
		// Only the three quality toggles get references to each other.
		foreach(var t in toggles.Skip(2)){
			t.High=toggles[2].gameObject;
			t.Medium=toggles[3].gameObject;
			t.Low=toggles[4].gameObject;
		}
		return toggles;
	}

	/// <summary>The text that this frame's labels show in the given place, or "".</summary>
	public static string Shown (Rect place)
	{
		// Matches rects by exact field equality, so a label drawn one pixel off is not found.
		// Several labels drawn in the same place are joined together.
		return string.Concat(World.Drawn.Where(x => x.Kind=="Label" && x.Rect.Equals(place)).Select(x => x.Text));
	}

	/// <summary>Clicks the middle of a GUI rect for the next frame, and steps it.</summary>
	public static void Click (Rect place)
	{
		// Aims at the centre of the rect: Next, at (800, 540, 100, 100), is clicked at (850, 590).
		World.Click=place.center;
		World.Step();
	}
}
