// The two scenes, built in code as the scene files would hold them: 0 the main menu, 1 the game with
// its six levels. Each level stands at its own x.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // The keys are the indexes that Application.LoadLevel takes: 0 is the menu and 1 is the
        // game.
        Engine.Scenes[0] = Menu;
        Engine.Scenes[1] = Game;
    }

    static GameObject Make(string name, GameObject parent = null, float z = 0, bool active = true, string tag = "Untagged")
    {
        GameObject made = new GameObject(name);
        made.tag = tag;
        if (parent != null)
        {
            made.transform.parent = parent.transform;
            // Once parented, the object keeps its world position, which is the origin for a new
            // object; this line then moves it to the parent's position shifted by z. With a parent
            // at (100,0,0) and z = 2, it lands at (100,0,2). Without a parent, z is ignored.
            made.transform.position = parent.transform.position + new Vector3(0, 0, z);
        }
        // Activity is set last and the parent's activity still counts, so a child made active
        // under an inactive parent stays hidden.
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// A cube of the given edge, centred on the holder's position.
    /// </summary>
    static BoxCollider Box(GameObject holder, float size, bool isTrigger)
    {
        BoxCollider box = holder.AddComponent<BoxCollider>();
        box.size = new Vector3(size, size, size);
        box.isTrigger = isTrigger;
        return box;
    }

    static void Menu()
    {
        GameObject holder = Make("MainMenuUI");
        MainMenuUI menu = holder.AddComponent<MainMenuUI>();
        holder.AddComponent<AudioSource>();
        // All four panels start active; the MainMenuUI fields point at them.
        menu.mainMenu = Make("MainMenu", holder);
        menu.exitDial = Make("ExitDialog", holder);
        menu.rateUsDial = Make("RateUsDialog", holder);
        menu.HelpScreen = Make("HelpScreen", holder);
    }

    static void Game()
    {
        GameObject holder = Make("GameLogic");
        GameLogic logic = holder.AddComponent<GameLogic>();
        holder.AddComponent<AudioSource>();
        // The dialogs start inactive, and the stars and Next below LevelCompleteDialog are hidden
        // with it, even though Next itself is active.
        logic.pausedDial = Make("PausedDialog", holder, active: false);
        logic.GameOverDial = Make("GameOverDialog", holder, active: false);
        logic.LevelCompleteDial = Make("LevelCompleteDialog", holder, active: false);
        logic.star1 = Make("Star1", logic.LevelCompleteDial, active: false);
        logic.star2 = Make("Star2", logic.LevelCompleteDial, active: false);
        logic.nxtBtn = Make("Next", logic.LevelCompleteDial);
        logic.loading = Make("Loading", holder, active: false);
        logic.timerText = Make("Timer", holder).AddComponent<Text>();
        // There are six root objects named for sounds, each with an AudioSource; only BG is
        // started here.
        foreach (string sound in new[] { "BG", "GAMEOVER", "GAMEPAUSE", "GAMECOMPLETE", "horn", "children" })
            Make(sound).AddComponent<AudioSource>();
        // Find succeeds because BG was just made active, and Find skips inactive objects.
        GameObject.Find("BG").GetComponent<AudioSource>().Play();

        GameObject bus = Make("Bus");
        bus.AddComponent<Player>();
        bus.AddComponent<RCCCarControllerV2>();
        bus.AddComponent<Rigidbody>();
        // Box first makes a cube of 2, then the size is reset to a body 2 wide, 2 high and 6 long
        // along z.
        Box(bus, 2, false).size = new Vector3(2, 2, 6);
        GameObject sounds = Make("All Audio Sources", bus);
        foreach (string sound in new[] { "Engine Sound AudioSource", "Skid Sound AudioSource", "Gear Shifting AudioSource" })
            Make(sound, sounds).AddComponent<AudioSource>();
        // Small boxes 2 units ahead of and behind the bus on z, tagged carCollider1 and
        // carCollider2, mirroring the two colliders of each parking spot.
        Box(Make("carcollider1", bus, 2, tag: "carCollider1"), 1, false);
        Box(Make("carcollider2", bus, -2, tag: "carCollider2"), 1, false);
        logic.light = Make("BrakeLight1", bus, active: false);
        logic.light1 = Make("BrakeLight2", bus, active: false);
        logic.reverse = Make("ReverseLight1", bus, active: false);
        logic.reverse1 = Make("ReverseLight2", bus, active: false);

        Make("CarCamera").AddComponent<CarCamera>();
        Make("AnimationCamera").AddComponent<AnimationCamera>();
        GameObject canvas = Make("Canvas");
        // This Canvas is the game's own class from src/Canvas.cs, which holds gamePlayUI.
        canvas.AddComponent<Canvas>().gamePlayUI = Make("GamePlayUI", canvas);
        // One progress bar serves every pick and drop point. Fill starts at x scale 0, so the bar
        // starts empty.
        Image outer = Make("ProgressBar", canvas, active: false).AddComponent<Image>();
        Image inner = Make("Fill", outer.gameObject).AddComponent<Image>();
        inner.transform.localScale = new Vector3(0, 1, 1);
        GameObject parkingBar = Make("ParkingBar", canvas, active: false);
        parkingBar.AddComponent<Image>();
        // A single ParkingBar and ParkingFill are shared by the Parking scripts of all six levels.
        Transform parkingFill = Make("ParkingFill", parkingBar).AddComponent<Image>().transform;
        parkingFill.localScale = new Vector3(0, 1, 1);

        GameObject levels = Make("LevelManager", tag: "LevelManager");
        LevelManager manager = levels.AddComponent<LevelManager>();
        manager.bus = bus.transform;
        manager.busspawn = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            manager.busspawn[i] = Make("Spawn" + (i + 1), levels).transform;
            // Level i+1 stands at x = 100·(i+1), so level 1 is at 100 and level 6 at 600. Its
            // spawn is 20 units behind on z, at (100,0,-20) for level 1.
            manager.busspawn[i].position = new Vector3(100 * (i + 1), 0, -20);
            // Every level starts inactive; the order of Levels is the level order.
            GameObject level = Make("Level" + (i + 1), levels, active: false);
            level.transform.position = new Vector3(100 * (i + 1), 0, 0);
            manager.Levels.Add(level);

            GameObject spot = Make("ParkingSpot", level);
            // For level 1, parkingcollider1 is at (100,0,2) and parkingcollider2 at (100,0,-2).
            // Both are unit-cube triggers, and only the first carries Parking.
            GameObject marker = Make("parkingcollider1", spot, 2, tag: "parkingCollider1");
            Box(marker, 1, true);
            Parking parking = marker.AddComponent<Parking>();
            parking.inner = parkingFill;
            parking.progressbar = parkingBar;
            Box(Make("parkingcollider2", spot, -2, tag: "parkingCollider2"), 1, true);

            // Three inactive points sit 40, 80 and 120 ahead of the level on z. Pick leads to
            // middle, middle to school, and school's null nextPoint ends the chain.
            GameObject chain = Make("Point", level);
            GameObject pickPoint = Point("PickPoint", chain, 40);
            GameObject middlePoint = Point("MiddleDropPoint", chain, 80);
            GameObject schoolPoint = Point("SchoolDropPoint", chain, 120);
            PickPoint pick = pickPoint.AddComponent<PickPoint>();
            pick.coroutineTime = 3;
            pick.nextPoint = middlePoint;
            pick.progressBarOuter = outer;
            pick.progressBarInner = inner;
            for (int j = 1; j <= 2; j++)
                Child("Child" + j, pickPoint, "otherpeople", AI_Animations.Walk, bus.transform);
            foreach (GameObject point in new[] { middlePoint, schoolPoint })
            {
                MiddleDropPoint drop = point.AddComponent<MiddleDropPoint>();
                drop.coroutineTime = 3;
                drop.nextPoint = point == middlePoint ? schoolPoint : null;
                drop.progressBarOuter = outer;
                drop.progressBarInner = inner;
                // Each drop point gets its own Boy1 and Boy2, tagged People, running toward the
                // school point. Because these names repeat across points and levels,
                // GameObject.Find by name returns the first active one in creation order.
                drop.boys = new[] { Child("Boy1", point, "People", AI_Animations.Run, schoolPoint.transform), Child("Boy2", point, "People", AI_Animations.Run, schoolPoint.transform) };
                foreach (GameObject boy in drop.boys)
                    boy.SetActive(false);
            }
        }
    }

    /// <summary>An inactive point of the chain: its trigger, minimap icon and arrow.</summary>
    static GameObject Point(string name, GameObject chain, float z)
    {
        GameObject point = Make(name, chain, z, active: false);
        // An edge of 4 against the bus's 2×2×6 box means they overlap when the centres differ by
        // at most 3 on x, 3 on y and 5 on z.
        Box(point, 4, true);
        point.AddComponent<bl_MiniMapItem>();
        // The arrow is itself active but stays hidden while its point is inactive.
        Make("Arrow", point).AddComponent<ParkingIndi>();
        return point;
    }

    static GameObject Child(string name, GameObject point, string tag, AI_Animations animation, Transform destination)
    {
        GameObject child = Make(name, point, tag: tag);
        child.AddComponent<Animator>();
        child.AddComponent<AI_Boy>().animationType = animation;
        NavMesh walk = child.AddComponent<NavMesh>();
        // The NavMesh is added disabled, so the Engine gives it no Start or Update until something
        // enables it.
        walk.enabled = false;
        walk.destination = destination;
        child.AddComponent<NavMeshAgent>();
        return child;
    }
}
