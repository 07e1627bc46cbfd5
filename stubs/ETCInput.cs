// Stand-in for the touch-controls plug-in's ETCInput: joystick axes and buttons, set by the start from its input.
using System.Collections.Generic;
using UnityEngine;

public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly Dictionary<string, (bool down, int frame)> buttons = new Dictionary<string, (bool, int)>();

    public static void SetAxis(string name, float value) => axes[name] = value;
    public static void SetButton(string name, bool down) => buttons[name] = (down, Time.frameCount + 1);
    public static void Reset()
    {
        axes.Clear();
        buttons.Clear();
    }

    public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    public static bool GetButton(string name) => buttons.GetValueOrDefault(name).down;
    public static bool GetButtonDown(string name) => GetButton(name) && buttons[name].frame == Time.frameCount;
    public static bool GetButtonUp(string name) => buttons.TryGetValue(name, out var b) && !b.down && b.frame == Time.frameCount;
}
