// Stand-in for a gamepad. These machines have no pad and no /dev/uinput, so this is one SDL
// virtual game controller, attached in the game's own process on the libSDL2 that MonoGame loaded.
// Started with DOTNET_STARTUP_HOOKS=path/to/VirtualPad.dll, it waits until MonoGame has initialised
// SDL, attaches the pad, and reads standard input: each line names the MonoGame Buttons to hold
// from then on (e.g. "Start", "A DPadDown", "LeftThumbstickLeft"); an empty line releases all.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

public static class StartupHook
{
    public static void Initialize()
    {
        new Thread(() =>
        {
            VirtualPad.WaitForSdl();
            VirtualPad.Attach();
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                VirtualPad.Hold(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
        }) { IsBackground = true, Name = "VirtualPad" }.Start();
    }
}

public static class VirtualPad
{
    [StructLayout(LayoutKind.Sequential)]
    private struct SDL_VirtualJoystickDesc
    {
        public ushort version, type, naxes, nbuttons, nhats, vendor_id, product_id, padding;
        public uint button_mask, axis_mask;
        public IntPtr name, userdata, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLED, SendEffect;
    }

    private delegate int AttachVirtualEx(ref SDL_VirtualJoystickDesc desc);
    private delegate IntPtr JoystickOpen(int index);
    private delegate int SetVirtualValue(IntPtr joystick, int index, int value);
    private delegate uint WasInit(uint flags);

    private const uint SDL_INIT_GAMECONTROLLER = 0x2000;

    /// <summary>
    /// MonoGame's Buttons names as SDL controller buttons.
    /// </summary>
    private static readonly Dictionary<string, int> buttons = new Dictionary<string, int>
    {
        { "A", 0 }, { "B", 1 }, { "X", 2 }, { "Y", 3 }, { "Back", 4 }, { "BigButton", 5 }, { "Start", 6 },
        { "LeftStick", 7 }, { "RightStick", 8 }, { "LeftShoulder", 9 }, { "RightShoulder", 10 },
        { "DPadUp", 11 }, { "DPadDown", 12 }, { "DPadLeft", 13 }, { "DPadRight", 14 },
    };

    /// <summary>
    /// Stick directions and triggers as an SDL axis and the value that moves it fully (SDL's Y
    /// grows downwards).
    /// </summary>
    private static readonly Dictionary<string, (int axis, int value)> axes = new Dictionary<string, (int, int)>
    {
        { "LeftThumbstickLeft", (0, -32768) }, { "LeftThumbstickRight", (0, 32767) },
        { "LeftThumbstickUp", (1, -32768) }, { "LeftThumbstickDown", (1, 32767) },
        { "RightThumbstickLeft", (2, -32768) }, { "RightThumbstickRight", (2, 32767) },
        { "RightThumbstickUp", (3, -32768) }, { "RightThumbstickDown", (3, 32767) },
        { "LeftTrigger", (4, 32767) }, { "RightTrigger", (5, 32767) },
    };

    private static IntPtr sdl;
    private static IntPtr joystick;
    private static SetVirtualValue setButton;
    private static SetVirtualValue setAxis;

    /// <summary>
    /// The libSDL2 that the process has loaded, so the pad lands on the same one as MonoGame's.
    /// </summary>
    private static IntPtr LoadedSdl()
    {
        string path = File.ReadLines("/proc/self/maps").Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries).Last())
            .FirstOrDefault(p => Path.GetFileName(p).StartsWith("libSDL2"));
        return path == null ? IntPtr.Zero : NativeLibrary.Load(path);
    }

    private static T Export<T>(string name)
    {
        return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(sdl, name));
    }

    /// <summary>
    /// Blocks until MonoGame has loaded libSDL2 and initialised its game controllers.
    /// </summary>
    public static void WaitForSdl()
    {
        while ((sdl == IntPtr.Zero && (sdl = LoadedSdl()) == IntPtr.Zero) || Export<WasInit>("SDL_WasInit")(SDL_INIT_GAMECONTROLLER) == 0)
        {
            Thread.Sleep(50);
        }
    }

    /// <summary>
    /// Attaches the pad; call once SDL is initialised (after the Game constructor).
    /// </summary>
    public static void Attach()
    {
        if (sdl == IntPtr.Zero)
        {
            sdl = LoadedSdl();
        }
        setButton = Export<SetVirtualValue>("SDL_JoystickSetVirtualButton");
        setAxis = Export<SetVirtualValue>("SDL_JoystickSetVirtualAxis");
        var desc = new SDL_VirtualJoystickDesc
        {
            version = 1, type = 1, naxes = 6, nbuttons = 15, button_mask = 0x7FFF, axis_mask = 0x3F,
            name = Marshal.StringToHGlobalAnsi("Virtual Pad"),
        };
        int index = Export<AttachVirtualEx>("SDL_JoystickAttachVirtualEx")(ref desc);
        joystick = Export<JoystickOpen>("SDL_JoystickOpen")(index);
    }

    /// <summary>
    /// Holds down exactly the named Buttons and releases the rest; no names releases everything.
    /// An unknown name is said on standard error and ignored.
    /// </summary>
    public static void Hold(params string[] names)
    {
        foreach (int button in buttons.Values)
        {
            setButton(joystick, button, 0);
        }
        for (int axis = 0; axis < 6; axis++)
        {
            setAxis(joystick, axis, axis < 4 ? 0 : -32768);
        }
        foreach (string name in names)
        {
            if (buttons.TryGetValue(name, out int button))
            {
                setButton(joystick, button, 1);
            }
            else if (axes.TryGetValue(name, out var axis))
            {
                setAxis(joystick, axis.axis, axis.value);
            }
            else
            {
                Console.Error.WriteLine("VirtualPad: unknown button " + name);
            }
        }
    }
}
