// The host's part, in place of the Unity player and the screen: builds the scenes, starts at
// scene 0, and reads typed commands, one a line, in place of touch, physics and the display.
// One frame of 1/60 s runs after each command.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reads until end of input, so a piped file runs every line and then the program ends; Start
    /// runs first so the menu is already up before the first command.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // With input piped in, each command is echoed ahead of its output, so the printed
            // transcript shows which line caused what.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Run(line);
        }
    }

    // Starts the game at scene 0; the splash loads the menu within these frames.
    public static void Start()
    {
        // Register must come before Load, which looks the scene builder up by build index.
        Scenes.Register();
        Host.Load(0);
        Host.Frame();
        Host.Frame();
    }

    // Runs one typed command, then one frame unless it ran its own.
    public static void Run(string line)
    {
        // Runs of spaces are dropped, so an empty or blank line yields no words and runs neither a
        // command nor a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0 && Command(words)) Host.Frame();
    }

    static bool Command(string[] words)
    {
        // Every command but key and wait names an object second; a one-word command such as show
        // names none, so nothing is looked up for it.
        bool named = words.Length > 1 && words[0] != "key" && words[0] != "wait";
        GameObject target = named ? Find(words[1]) : null;
        // Find has already printed the missing name; returning true still lets the frame run.
        if (named && target == null) return true;
        switch (words[0])
        {
            case "click" when words.Length >= 3:
                // Words after the method are joined again with single spaces into one argument, so
                // "click OBJECT METHOD 7" sends the int 7 and "click OBJECT METHOD a   b" sends
                // the string "a b"; with no fourth word no argument is given.
                target.SendMessage(words[2], words.Length > 3 ? Argument(string.Join(" ", words.Skip(3))) : null);
                break;
            // Parsed with the invariant culture, so 0.5 reads the same under any locale; a value
            // that won't parse falls to the usage message.
            case "slide" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value):
                Slider slider = target.GetComponent<Slider>();
                if (slider) slider.value = value; else Console.WriteLine(words[1] + " has no Slider");
                break;
            case "key" when words.Length == 2:
                // The name must match a KeyCode member exactly; the key reads as pressed through
                // Input.GetKeyDown only in the frame that follows, since Frame clears keys at its
                // end.
                if (Enum.TryParse(words[1], out KeyCode key)) Host.Press(key); else Console.WriteLine("unknown key " + words[1]);
                break;
            case "enter" when words.Length == 3:
            case "exit" when words.Length == 3:
                // The first object gets the second's collider and the second gets the first's.
                Touch(target, Find(words[2]), words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit");
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // Runs its own frames, seconds times 60 rounded: wait 0.5 runs 30 frames and wait
                // 0.001 runs none; false skips the extra frame Run would add.
                Host.Run(seconds);
                return false;
            case "show" when words.Length == 1:
                Show();
                break;
            default:
                // Also reached by a known command with the wrong number of words or a number that
                // won't parse, since each case's when clause must hold.
                Console.WriteLine("unknown command: " + string.Join(" ", words) + " (click OBJECT METHOD [ARG], slide OBJECT VALUE, key NAME, enter OBJECT OTHER, exit OBJECT OTHER, wait SECONDS, show)");
                break;
        }
        return true;
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null) Console.WriteLine("no object " + name);
        return found;
    }

    static object Argument(string text)
    {
        // Int is tried before bool and anything else stays a string, so "1" is an int, "false" a
        // bool and "0.5" a string, which SendMessage converts when the method takes a float.
        if (int.TryParse(text, out int number)) return number;
        if (bool.TryParse(text, out bool flag)) return flag;
        return text;
    }

    // As physics would: two active objects with enabled colliders each get the other's collider.
    static void Touch(GameObject a, GameObject b, string message)
    {
        // No second object: Find has already printed that name.
        if (b == null) return;
        Collider colliderA = a.GetComponent<Collider>(), colliderB = b.GetComponent<Collider>();
        if (!a.activeInHierarchy || !b.activeInHierarchy || !colliderA || !colliderB || !colliderA.enabled || !colliderB.enabled)
        {
            Console.WriteLine(a.name + " and " + b.name + " can't touch: each must be active with an enabled collider");
            return;
        }
        // DontRequireReceiver keeps an object with no such method silent.
        a.SendMessage(message, colliderB, SendMessageOptions.DontRequireReceiver);
        b.SendMessage(message, colliderA, SendMessageOptions.DontRequireReceiver);
    }

    static void Show()
    {
        // Keys never saved read as 0, except unlockLevel, which reads as 1.
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + ", time scale " + Time.timeScale
            + ", quality " + QualitySettings.GetQualityLevel() + ", volume " + AudioListener.volume + ", skybox " + RenderSettings.skybox?.name
            + ", coins " + PlayerPrefs.GetInt("totalCoins_Earned") + ", cash " + PlayerPrefs.GetInt(MyGameConstants.cashPref) + ", unlockLevel " + PlayerPrefs.GetInt("unlockLevel", 1));
        // Only roots are walked here; children are reached through the recursion below.
        foreach (GameObject root in Host.Roots()) Show(root, "");
    }

    static void Show(GameObject go, string indent)
    {
        // An object whose own flag is off is skipped along with its whole subtree.
        if (!go.activeSelf) return;
        string line = indent + go.name;
        if (go.GetComponent<Text>() is Text text) line += " text \"" + text.text + "\"";
        if (go.GetComponent<Image>() is Image image) line += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + (image.sprite ? " sprite " + image.sprite.name : "");
        if (go.GetComponent<Slider>() is Slider slider) line += " value " + slider.value.ToString(CultureInfo.InvariantCulture);
        if (go.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) line += " playing " + audio.clip?.name;
        if (go.GetComponent<Renderer>() is Renderer renderer) line += " texture " + renderer.sharedMaterial.mainTexture?.name;
        if (go.GetComponent<RCC_CarControllerV3>() is RCC_CarControllerV3 car && car.canControl) line += " driven";
        if (go.GetComponent<RCC_Camera>() is RCC_Camera cam && cam.playerCar) line += " following " + cam.playerCar.name;
        if (go.GetComponent<InvectorJoystick>() is InvectorJoystick joystick && joystick.stopMovement) line += " stopped";
        // The position is printed only when it is off the origin.
        if (go.transform.position.magnitude > 0) line += " at " + go.transform.position;
        Quaternion turn = go.transform.rotation;
        // Read as a turn about y alone, the angle is twice atan2(y, w): a rotation of (0, 0.7071,
        // 0, 0.7071) prints 90.0, and identity has w 1 and prints nothing.
        if (turn.w != 1) line += " turned " + (2 * Math.Atan2(turn.y, turn.w) * 180 / Math.PI).ToString("0.0", CultureInfo.InvariantCulture) + " degrees about y";
        Console.WriteLine(line);
        // Each level of depth adds two spaces of indent.
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
