// The start: does the engine host's part. It builds each scene in code (art is a blank placeholder: a
// named, tagged object), loads _Salem_Menu, then runs one frame after each typed command, and one more
// where that frame loaded a level.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using static System.Console;

// The Forest and Beach levels share one builder, so both start with the same objects. Every name
// must be registered before it is loaded, because Engine.Load looks the builder up in this
// dictionary.
Engine.scenes["_Salem_Menu"] = Menu;
Engine.scenes["_Salem_Forest"] = Level;
Engine.scenes["_Salem_Beach"] = Level;
Engine.Load("_Salem_Menu");
string line;
// The loop ends when standard input runs out or when Application.Quit has set Engine.quit.
// Engine.Load only runs Awake and OnEnable, so when a frame loads a level, the extra frame runs
// Start on the new scene before the next command is read.
while (!Engine.quit && (line = ReadLine()) != null)
{
    Run(line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries));
    if (Engine.Frame())
        Engine.Frame();
}

static void Run(string[] words)
{
    // Only an active object can be found by name. A click or move whose name matches nothing
    // active falls through to the default case.
    var found = words.Length > 1 ? GameObject.Find(words[1]) : null;
    switch (words.FirstOrDefault())
    {
        case "click" when found != null:
            foreach (var handler in found.GetComponents<IPointerClickHandler>())
                handler.OnPointerClick(new PointerEventData());
            break;
        case "move" when found != null:
            // This needs three coordinates after the name, parsed with the invariant culture by
            // Number.
            found.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
            break;
        case "hit":
            // Stands in for physics: the witch meets the first such object whose collider, if any, is on.
            var target = Engine.All().FirstOrDefault(g => g.activeInHierarchy && g.tag == words[1] && (g.GetComponent<SphereCollider>()?.enabled ?? true));
            if (target == null)
                WriteLine("nothing tagged " + words[1] + " to hit");
            else
                GameObject.FindGameObjectWithTag("Witch").SendMessage("OnCollisionEnter", new Collision(target));
            break;
        case "mouse":
            // Frame clears the button flag at its end, so GetMouseButtonDown reports the click
            // during one frame only: the frame that runs after this command.
            Engine.Mouse(Number(words[1]), Number(words[2]));
            break;
        case "frames":
            // Each frame may load a pending level, so a long run can cross a level change.
            for (var i = int.Parse(words[1]); i > 0; i--)
                Engine.Frame();
            break;
        // With no name, this prints the level, then the text of each active Text component, then
        // how many active objects carry each item tag. With a name, the case below handles it.
        case "show" when words.Length == 1:
            WriteLine("level: " + Application.loadedLevelName);
            foreach (var text in Engine.All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()).Where(t => t != null))
                WriteLine(text.name + ": " + text.text);
            foreach (var tag in new[] { "Drop", "Quill", "Wine", "Clock", "Meat" })
                WriteLine(tag + ": " + GameObject.FindGameObjectsWithTag(tag).Length);
            break;
        case "show":
            // Unlike Find, this also matches an inactive object, so the output can report it as
            // inactive. The number after # is its index among its siblings.
            var shown = Engine.All().FirstOrDefault(g => g.name == words[1]);
            WriteLine(shown == null ? "no " + words[1] : shown.name + " " + shown.transform.position + (shown.activeInHierarchy ? " active" : " inactive") + " #" + shown.transform.GetSiblingIndex());
            break;
        default:
            WriteLine("can't do: " + string.Join(" ", words));
            break;
    }
}

static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

// A null tag becomes "Untagged". The constructor adds the object to the scene roots, and setting
// the parent then moves it under that parent.
static GameObject Go(string name, string tag, GameObject parent, params System.Type[] components)
{
    var gameObject = new GameObject(name, components) { tag = tag ?? "Untagged" };
    if (parent != null)
        gameObject.transform.parent = parent.transform;
    return gameObject;
}

static GameObject At(GameObject gameObject, float x, float y, float z)
{
    gameObject.transform.position = new Vector3(x, y, z);
    return gameObject;
}

static void Menu()
{
    Go("StartButton", null, Go("StartCanvas", null, null, typeof(StartCanavs)), typeof(Button), typeof(START));
}

// _Salem_Forest and _Salem_Beach.
static void Level()
{
    // Drops are cloned from this prefab. Instantiate copies the enabled flags, so each clone's
    // collider and shadow projector start off as well.
    var drop = Engine.Prefab(Go("Drop", "Drop", null, typeof(RainDrop_AI), typeof(SphereCollider)));
    drop.GetComponent<SphereCollider>().enabled = false;
    Go("Shadow", null, drop, typeof(Projector), typeof(Shadow_Projector)).GetComponent<Projector>().enabled = false;
    // The button lambdas capture the prefab's loader. When MenuUI is instantiated, Remap repoints
    // each captured loader to the clone's own.
    var menuUI = Engine.Prefab(Go("MenuUI", null, null, typeof(SceneAndURLLoader)));
    var loader = menuUI.GetComponent<SceneAndURLLoader>();
    Go("PauseMenu", null, menuUI, typeof(PauseMenu), typeof(BringToFront));
    Go("MenuButton", null, menuUI, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => loader.SceneLoad("_Salem_Menu"));
    Go("URLButton", null, menuUI, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => loader.LoadURL("https://example.com/"));

    var witch = At(Go("Witch", "Witch", null, typeof(Witch), typeof(Flying_Witch), typeof(Animator)), 20, 0, 0).GetComponent<Witch>();
    witch.dropletPrefab = drop;
    witch.quillPrefab = Engine.Prefab(Go("Quill", "Quill", null));
    witch.winePrefab = Engine.Prefab(Go("Wine", "Wine", null));
    witch.clockPrefab = Engine.Prefab(Go("Clock", "Clock", null));
    witch.meatPrefab = Engine.Prefab(Go("Meat", "Meat", null));
    var mob = At(Go("Mob", "Mob", null, typeof(Mob)), 20, 0, -10);
    mob.GetComponent<Mob>().MobWitchDistance = 10;
    Go("Mob2", "Mob2", mob);
    At(Go("Cauldron", "Cauldron", null), 20, 0, 160);
    var hud = Go("HUD", null, null, typeof(Canvas));
    // These seven Text objects become the HUD entries printed by show.
    foreach (var name in new[] { "QuillText", "MeatText", "ClockText", "WineText", "HealthText", "DaysText", "HighScoreText" })
        Go(name, null, hud, typeof(Text));
    var pauseCanvas = Go("PauseCanvas", "PauseCanvas", null, typeof(ModelPanel));
    Go("QuestionText", "QuestionText", pauseCanvas, typeof(Text));
    Go("YesButton", null, pauseCanvas, typeof(Button));
    Go("NoButton", null, pauseCanvas, typeof(Button));
    Go("MenuLoader", null, null, typeof(MenuSceneLoader)).GetComponent<MenuSceneLoader>().menuUI = menuUI;
    // Only MainCamera carries the tag, so Camera.main finds it while it stays active. TopCamera
    // starts inactive.
    var cameras = new[] { At(Go("MainCamera", "MainCamera", null, typeof(Camera)), 20, 5, -10), Go("TopCamera", null, null, typeof(Camera)) };
    cameras[1].SetActive(false);
    var cameraSwitch = Go("CameraSwitch", null, null, typeof(CameraSwitch)).GetComponent<CameraSwitch>();
    cameraSwitch.objects = cameras;
    cameraSwitch.text = Go("CameraText", null, null, typeof(Text)).GetComponent<Text>();
    Go("NextCameraButton", null, null, typeof(Button)).GetComponent<Button>().onClick.AddListener(cameraSwitch.NextCamera);
    Go("ResetButton", null, null, typeof(LevelReset));
    Go("Target", null, null, typeof(PlaceTargetWithMouse));
    // At the start, this is the only enabled sphere collider in the scene. A ray cast with mouse
    // (0, 0) starts at the camera, (20, 5, -10), and runs along +z. It meets the sphere at t = 30
    // - 5 = 25, which is the point (20, 5, 15) with normal (0, 0, -1).
    At(Go("Boulder", null, null, typeof(SphereCollider)), 20, 5, 20).GetComponent<SphereCollider>().radius = 5;
}
