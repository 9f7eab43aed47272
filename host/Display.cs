using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// A plain text stand-in for the display, as nothing is drawn: the menus, dialogs and panels shown,
/// the buttons, sliders, toggles and perk slots with the screen points that tap them, the labels'
/// text, and during a level the ice, a character a node.
/// </summary>
public static class Display
{
    public const string Key = "Key: . intact  x broken  O obstacle  V victim  H hunter  C cage  T trap  B bonus";

    /// <summary>The interface camera, the one that sends NGUI's presses.</summary>
    static Camera Interface()
    {
        UICamera events = UnityEngine.Object.FindObjectOfType<UICamera>();
        return events != null ? events.GetComponent<Camera>() : null;
    }

    /// <summary>The colliders on the screen that a touch through the interface camera meets first at their own point.</summary>
    static Collider[] Touchable(Camera camera)
    {
        var touchable = new List<Collider>();
        foreach (Collider collider in camera.transform.root.GetComponentsInChildren<Collider>())
        {
            RaycastHit hit;
            Vector2 p = Point(camera, collider);
            if (collider.enabled && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height
                && Physics.Raycast(camera.ScreenPointToRay(p), out hit, float.PositiveInfinity, Physics.DefaultRaycastLayers) && hit.collider == collider)
            {
                touchable.Add(collider);
            }
        }
        return touchable.ToArray();
    }

    static Vector2 Point(Camera camera, Component c)
    {
        Vector3 p = camera.WorldToScreenPoint(c.transform.position);
        return new Vector2((float)Math.Round(p.x), (float)Math.Round(p.y));
    }

    /// <summary>The tap point of the active button of that name, or null.</summary>
    public static Vector2? Button(string name)
    {
        Camera camera = Interface();
        if (camera == null) return null;
        foreach (Collider collider in Touchable(camera))
        {
            if (string.Equals(collider.name, name, StringComparison.OrdinalIgnoreCase)) return Point(camera, collider);
        }
        return null;
    }

    /// <summary>The screen point of the ice node in column c, row r, or null outside the ice.</summary>
    public static Vector2? Ice(int c, int r)
    {
        SurfaceGenerator surface = SurfaceGenerator.Instance;
        if (surface == null || surface.NodesMapFront == null || c < 0 || r < 0 || c >= surface.NodesCountX || r >= surface.NodesCountZ) return null;
        return Point(Camera.main, surface.NodesMapFront[c, r]);
    }

    public static string Text()
    {
        var text = new StringBuilder();
        Camera camera = Interface();
        if (camera == null) return "Nothing to tap: " + Application.loadedLevelName + "\n";
        Transform ui = camera.transform.root;
        text.Append("Shown:");
        bool level = false;
        foreach (Transform window in ui)
        {
            if (window.gameObject.activeSelf && (window.GetComponent<TemplateMenu>() != null || window.GetComponent<TemplatePanel>() != null))
            {
                text.Append(" " + window.name);
                level |= window.name == "Menu.GamePlay";
            }
        }
        text.AppendLine();
        foreach (Collider collider in Touchable(camera))
        {
            PerkSlot slot = collider.GetComponent<PerkSlot>();
            UISlider slider = collider.GetComponent<UISlider>();
            UIToggle toggle = collider.GetComponent<UIToggle>();
            Vector2 p = Point(camera, collider);
            if (slot != null)
            {
                text.AppendLine(string.Format("  perk slot {0} at {1} {2}", string.IsNullOrEmpty(slot.PerkHash) ? "(empty)" : slot.PerkHash, p.x, p.y));
            }
            else if (slider != null)
            {
                // Its ends, rounded inwards so that a tap there still lies on the slider.
                BoxCollider box = (BoxCollider)collider;
                Vector3 left = camera.WorldToScreenPoint(box.transform.TransformPoint(box.center - new Vector3(box.size.x / 2, 0, 0)));
                Vector3 right = camera.WorldToScreenPoint(box.transform.TransformPoint(box.center + new Vector3(box.size.x / 2, 0, 0)));
                text.AppendLine(string.Format("  {0} {1} from {2} {3} to {4} {5}", collider.name, slider.value.ToString("0.00", CultureInfo.InvariantCulture),
                    Math.Ceiling(left.x), p.y, Math.Floor(right.x), p.y));
            }
            else if (toggle != null)
            {
                text.AppendLine(string.Format("  {0} {1} at {2} {3}", collider.name, toggle.value ? "on" : "off", p.x, p.y));
            }
            else if (collider.GetComponent<MonoBehaviour>() != null)
            {
                text.AppendLine(string.Format("  {0} at {1} {2}", collider.name, p.x, p.y));
            }
        }
        foreach (UILabel label in ui.GetComponentsInChildren<UILabel>())
        {
            // A label inside a row (as the top list's) is named with its row.
            Transform parent = label.transform.parent;
            string name = parent == ui || parent.parent == ui ? label.name : parent.name + "/" + label.name;
            if (label.text != "") text.AppendLine("  " + name + " " + label.text);
        }
        if (level && SurfaceGenerator.Instance != null && SurfaceGenerator.Instance.NodesMapFront != null) Ice(text);
        return text.ToString();
    }

    /// <summary>The ice seen from above: row 0 at the bottom, column 0 on the left.</summary>
    static void Ice(StringBuilder text)
    {
        SurfaceGenerator surface = SurfaceGenerator.Instance;
        char[,] grid = new char[surface.NodesCountX, surface.NodesCountZ];
        for (int i = 0; i < surface.NodesCountX; i++)
        {
            for (int j = 0; j < surface.NodesCountZ; j++)
            {
                NodeStates state = surface.NodesMapFront[i, j].mNodeState;
                grid[i, j] = state == NodeStates.Obstacle ? 'O' : state == NodeStates.Destroing || state == NodeStates.Destroyed || state == NodeStates.Emersion ? 'x' : '.';
            }
        }
        Mark(grid, UnityEngine.Object.FindObjectsOfType<Bonus>(), 'B');
        Mark(grid, UnityEngine.Object.FindObjectsOfType<Trap>(), 'T');
        Mark(grid, UnityEngine.Object.FindObjectsOfType<Cage>(), 'C');
        Mark(grid, BotHunter.GetHunters().ToArray(), 'H');
        Mark(grid, BotVictim.GetVictims().ToArray(), 'V');
        text.AppendLine("Ice (ice C R taps column C, row R; ice C R C2 R2 drags):");
        for (int j = surface.NodesCountZ - 1; j >= 0; j--)
        {
            text.Append(j.ToString().PadLeft(3) + " ");
            for (int i = 0; i < surface.NodesCountX; i++) text.Append(grid[i, j]);
            text.AppendLine();
        }
        text.Append("    ");
        for (int i = 0; i < surface.NodesCountX; i++) text.Append(i % 10);
        text.AppendLine();
        text.AppendLine(Key);
    }

    static void Mark(char[,] grid, Component[] objects, char mark)
    {
        foreach (Component o in objects)
        {
            NodeIndex index = SurfaceGenerator.Instance.GetNodeIndexByPosition(o.transform.position);
            if (index != null && index.i < grid.GetLength(0) && index.j < grid.GetLength(1)) grid[index.i, index.j] = mark;
        }
    }
}
