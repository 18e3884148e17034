// Stand-in for Unity's UI and scene loading, not Unity itself.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }

    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;
    }

    public class Slider : Component
    {
        float current;
        public float maxValue = 1;
        public float value { get => current; set => current = Math.Clamp(value, 0, maxValue); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The build settings' scenes: the host registers a builder under each name.
        public static Dictionary<string, Action> scenes = new();

        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out var build))
            {
                Debug.Log($"Scene '{sceneName}' is not in the build settings");
                return;
            }
            Engine.objects.Clear();
            Engine.routines.Clear();
            build();
        }
    }
}
