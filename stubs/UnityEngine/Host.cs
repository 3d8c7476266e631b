// Stand-in for the Unity engine: the small host API that the example and the tests use to do the
// engine's part (register scenes and prefabs, set the data folder, run frames, send pause and
// input, print the active hierarchy, quit). The game's own code never calls it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Exceptions thrown by the game's messages, logged and kept as Unity would.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void ReportException(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        public static void RegisterResource(string path, GameObject prefab) => Resources.prefabs[path] = prefab;

        /// <summary>Builds a prefab asset: it is not in any scene and gets no messages.</summary>
        public static GameObject BuildPrefab(string name, Action<GameObject> build)
        {
            Engine.assetDepth++;
            try
            {
                var root = new GameObject(name);
                build(root);
                return root;
            }
            finally
            {
                Engine.assetDepth--;
            }
        }

        public static void SetDataFolder(string folder)
        {
            Directory.CreateDirectory(folder);
            Application.persistentDataPath = Path.GetFullPath(folder);
            PlayerPrefs.Reload();
        }

        public static void SetRandomSeed(int seed) => Random.generator = new System.Random(seed);

        /// <summary>Loads a scene now, as the player does with the first scene.</summary>
        public static void LoadScene(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
            Engine.EndOfFrame();
        }

        public static void Frame(float deltaTime = FrameTime) => Engine.Frame(deltaTime);

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0; frames--) Frame();
        }

        public static void Pause(bool paused)
        {
            foreach (var b in Engine.behaviours.ToList())
            {
                if (b.awoken && !b.destroyed && b.isActiveAndEnabled) Engine.Send(b, "OnApplicationPause", paused);
            }
        }

        /// <summary>One finger drag from the middle of the screen, over three frames.</summary>
        public static void Swipe(Vector2 delta)
        {
            var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Input.touchList.Add(new Touch { phase = TouchPhase.Began, position = start });
            Frame();
            Input.touchList.Add(new Touch { phase = TouchPhase.Moved, position = start + delta });
            Frame();
            Input.touchList.Add(new Touch { phase = TouchPhase.Ended, position = start + delta });
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.keysDown.Add(key);
            Frame();
        }

        /// <summary>
        /// Clicks the active Button or Toggle named so, or showing that text: the nth of them
        /// (from 1), or the last one. The pointer enters the button and its parents first, and
        /// leaves them after.
        /// </summary>
        public static bool Tap(string name, int nth = 0)
        {
            var matches = Engine.behaviours
                .Where(b => (b is Button || b is Toggle) && !b.destroyed && b.isActiveAndEnabled && ((Selectable)b).interactable)
                .Where(b => b.gameObject.name == name || Texts(b.gameObject).Any(t => t.text == name)).ToList();
            var target = nth > 0 ? matches.ElementAtOrDefault(nth - 1) : matches.LastOrDefault();
            if (target == null) return false;
            var hovered = new List<Component>();
            for (var t = target.transform; t != null; t = t.parent) hovered.AddRange(t.gameObject.components);
            foreach (var handler in hovered.OfType<IPointerEnterHandler>()) Catch(() => handler.OnPointerEnter(new PointerEventData()));
            if (target is Button button) Catch(button.onClick.Invoke);
            else if (target is Toggle toggle && !(toggle.isOn && toggle.group != null && !toggle.group.allowSwitchOff))
                Catch(() => toggle.isOn = !toggle.isOn);
            foreach (var handler in hovered.OfType<IPointerExitHandler>()) Catch(() => handler.OnPointerExit(new PointerEventData()));
            return true;
        }

        /// <summary>An exception thrown by a handler of a tap is logged and kept, as Unity does.</summary>
        private static void Catch(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                ReportException(e);
            }
        }

        private static IEnumerable<Text> Texts(GameObject go)
        {
            foreach (var text in go.components.OfType<Text>()) yield return text;
            foreach (var child in go.transform.children)
            {
                if (!child.gameObject.activeSelf) continue;
                foreach (var text in Texts(child.gameObject)) yield return text;
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// The active hierarchy, one line an object: name, world position, text, sprite, alpha, the
        /// clip of a playing AudioSource, and on or off for a Toggle.
        /// </summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (var root in Engine.objects.Where(o => o.transform.parent is null).ToList()) Dump(root, 0, sb);
            return sb.ToString();
        }

        private static void Dump(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name).Append(' ').Append(go.transform.position);
            var text = go.GetComponent<Text>();
            if (text != null) sb.Append(" text=\"").Append(text.text).Append('"');
            var sprite = go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
            if (sprite != null) sb.Append(" sprite=").Append(sprite.name);
            float? alpha = go.GetComponent<Graphic>()?.color.a ?? go.GetComponent<SpriteRenderer>()?.color.a ?? go.GetComponent<CanvasGroup>()?.alpha;
            if (alpha.HasValue) sb.Append(" alpha=").Append(alpha.Value.ToString("0.00"));
            var audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying) sb.Append(" playing=").Append(audio.clip?.name);
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) sb.Append(toggle.isOn ? " on" : " off");
            sb.AppendLine();
            foreach (var child in go.transform.children) Dump(child.gameObject, depth + 1, sb);
        }

        public static void Quit() => PlayerPrefs.Save();
    }
}
