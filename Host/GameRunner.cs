using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
    // One run of the game: boots a fresh world, then turns typed commands into the player's input
    // (touches, button clicks, back key, pause, quit) and runs frames at 60 a second.
    public class GameRunner
    {
        public static readonly string DefaultDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".merge-game");

        readonly string dataPath_;
        readonly RuntimePlatform platform_;
        readonly int width_, height_;
        readonly bool deleteData_;
        readonly int seed_;

        public GameRunner(string dataPath, RuntimePlatform platform = RuntimePlatform.Android, int width = 720, int height = 1280, bool deleteData = false, int seed = 0)
        {
            dataPath_ = dataPath; platform_ = platform; width_ = width; height_ = height; deleteData_ = deleteData;
            seed_ = seed != 0 ? seed : Environment.TickCount;
        }

        public bool Ended { get { return EngineHost.HasQuit; } }

        // The first scene holds a StateManager only; it loads Logo, which loads Game.
        public void Boot()
        {
            EngineHost.Reset(seed_, platform_, dataPath_, width_, height_);
            EngineHost.ResetStatics(typeof(GameManager).Assembly);
            Scenes.Register(deleteData_);
            EngineHost.LoadScene("Boot");
            for (int i = 0; i < 60 * 30 && !Ended; i++)
            {
                EngineHost.Frame();
                if (GameManager.Instance_ != null && GameManager.Instance_.GetStandBySlotList.Count > 0) break;
            }
            Frames(2);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !Ended; i++) EngineHost.Frame();
        }

        public void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds * 60f))); }

        // Returns false once the run has ended.
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return !Ended;
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "tap": Touch(Target(rest), 3); Release(); break;
                case "touch": Touch(Target(rest), 1); break;
                case "release": Release(); break;
                case "drag": Drag(rest); break;
                case "click": Click(words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null); break;
                case "key": EngineHost.PressKey(KeyCode.Escape); Frames(1); break;
                case "pause": EngineHost.Pause(true); Frames(1); break;
                case "resume": EngineHost.Pause(false); Frames(1); break;
                case "quit": Quit(); break;
                case "show": EngineHost.Print(Show()); break;
                default: EngineHost.Print("[host] unknown command: " + line); break;
            }
            return !Ended;
        }

        // End of input is the player closing the app.
        public void Quit()
        {
            if (Ended) return;
            Application.Quit();
            Frames(1);
        }

        void Touch(Vector3 at, int frames)
        {
            EngineHost.SetPointer(at, true);
            Frames(frames);
        }

        void Release()
        {
            EngineHost.SetPointer(Input.mousePosition, false);
            Frames(2);
        }

        // "drag A B" where each target is "slot N", "track", "trash" or "X,Y".
        void Drag(string targets)
        {
            string[] words = targets.Split(' ');
            int split = words[0] == "slot" ? 2 : 1;
            Vector3 from = Target(string.Join(" ", words.Take(split)));
            Vector3 to = Target(string.Join(" ", words.Skip(split)));
            Touch(from, 1);
            for (int i = 1; i <= 12; i++) Touch(from + (to - from) * (i / 12f), 1);
            Release();
            Frames(30);
        }

        Vector3 Target(string target)
        {
            string[] words = target.Split(' ');
            Camera camera = Camera.main;
            switch (words[0])
            {
                case "slot":
                    int index = int.Parse(words[1]);
                    StandBySlot slot = GameManager.Instance_.GetStandBySlotList.Find(s => s.isActiveAndEnabled && s.SlotIndex == index);
                    if (slot == null) throw new ArgumentException("no visible slot " + index);
                    // The slot's touch box is centred 0.2 above its origin.
                    return (Vector3)(Vector2)camera.WorldToScreenPoint(slot.transform.position + new Vector3(0f, 0.2f, 0f));
                case "track":
                    return (Vector3)(Vector2)camera.WorldToScreenPoint(new Vector3(Scenes.TrackEntryX - 0.15f, Scenes.TrackEntryY, 0f));
                case "trash":
                    return new Vector3(Scenes.TrashX + 10f, Scenes.TrashY + 60f, 0f);
                default:
                    string[] xy = target.Split(',');
                    return new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
            }
        }

        // A button's click: the public method on the k-th active component of the type, in
        // hierarchy order, with its argument converted to the parameter's type.
        void Click(string spec, string argument)
        {
            int dot = spec.LastIndexOf('.');
            string typeName = spec.Substring(0, dot), method = spec.Substring(dot + 1);
            int k = 0, hash = typeName.IndexOf('#');
            if (hash >= 0) { k = int.Parse(typeName.Substring(hash + 1)); typeName = typeName.Substring(0, hash); }
            Type type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
            List<GameObject> order = EngineHost.Hierarchy();
            List<MonoBehaviour> found = EngineHost.Components<MonoBehaviour>()
                .Where(c => type != null && type.IsInstanceOfType(c) && c.isActiveAndEnabled)
                .OrderBy(c => order.IndexOf(c.gameObject)).ToList();
            if (found.Count <= k)
            {
                EngineHost.Print("[host] no active " + typeName + "#" + k);
                Frames(1);
                return;
            }
            MethodInfo m = type.GetMethods().First(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1));
            object[] args = argument == null ? new object[0] : new[] { Convert(argument, m.GetParameters()[0].ParameterType) };
            try { m.Invoke(found[k], args); }
            catch (TargetInvocationException e) { EngineHost.ReportError(e); }
            Frames(1);
        }

        static object Convert(string value, Type type)
        {
            if (type == typeof(GameObject)) return EngineHost.Hierarchy().FirstOrDefault(g => g.name == value);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // The button groups of a shop row (its field, then what each group is), shown without text.
        static readonly Dictionary<Type, string[]> RowButtons = new Dictionary<Type, string[]>
        {
            [typeof(ShopItem)] = new[] { "BtnGroup_", "buy", "ads", "lock", "gem" },
            [typeof(ShopOtherItem)] = new[] { "btnGroup_", "buy", "lock", "owned" },
        };

        // RewardPopup's cards, in the order of its rewardObject_.
        static readonly string[] RewardCards = { "speed x2", "golden tubes", "energy", "4 h energy", "1 day energy", "gems", "discount", "working line", "zombie" };

        // What the screen would show, as text.
        public string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in EngineHost.Hierarchy())
            {
                if (!go.activeInHierarchy) continue;
                string text = go.GetComponent<UnityEngine.UI.Text>()?.text ?? go.GetComponent<TextMesh>()?.text;
                if (!string.IsNullOrEmpty(text)) sb.AppendLine(PathOf(go.transform) + ": " + text.Replace("\n", " "));
                MonoBehaviour row = go.GetComponent<MonoBehaviour>();
                string[] buttons;
                if (row == null || !RowButtons.TryGetValue(row.GetType(), out buttons)) continue;
                GameObject[] groups = SceneKit.Get<GameObject[]>(row, buttons[0]);
                sb.AppendLine(PathOf(go.transform) + "/button: " + string.Join(", ", buttons.Skip(1).Where((b, i) => groups[i].activeSelf)));
            }
            sb.AppendLine("popups: " + string.Join(", ", OpenPopups()));
            if (GameManager.Instance_ == null) return sb.ToString();
            sb.AppendLine("buttons: " + string.Join(", ", Buttons(GameUIManager.Instance_)));
            sb.AppendLine("board:");
            foreach (StandBySlot slot in GameManager.Instance_.GetStandBySlotList.Where(s => s.isActiveAndEnabled).OrderBy(s => s.SlotIndex))
            {
                Vector3 p = Camera.main.WorldToScreenPoint(slot.transform.position);
                string content = slot.IsTubeImage ? "tube" : slot.IsActor ? "grade " + slot.ActorObject.ActorInfo.grade_ : "empty";
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  slot {0} ({1:0},{2:0}): {3}{4}", slot.SlotIndex, p.x, p.y, content, slot.ActorOnTrack ? " on track" : ""));
            }
            sb.AppendLine("runners:");
            foreach (Actor runner in GameManager.Instance_.CurrentTrackActor)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  grade {0} from slot {1}, lap {2:0.00}", runner.ActorInfo.grade_, runner.SlotIndex, runner.AnimationNormalizeTime));
            return sb.ToString();
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        // The main screen's buttons and markers that have no text.
        static IEnumerable<string> Buttons(GameUIManager ui)
        {
            if (SceneKit.Get<Animator>(ui, "tvAniamtor_").transform.parent.gameObject.activeInHierarchy) yield return "tv";
            yield return "quest" + Marks(ui, "questDisable_", "locked", "questNoti_", "badge");
            yield return "lucky draw" + Marks(ui, "slotDisable_", "locked", "slotNoti_", "badge");
            yield return "rank" + Marks(ui, "rankDisable_", "locked");
            yield return "buy" + Marks(ui, "quickZombieDisable_", "disabled");
            Transform hand = SceneKit.Get<Animator>(ui, "guideHand_").transform;
            if (hand.gameObject.activeInHierarchy)
                yield return string.Format(CultureInfo.InvariantCulture, "hand at {0:0},{1:0}", hand.position.x, hand.position.y);
        }

        // " (label)" for each shown marker, given as pairs of field and label.
        static string Marks(GameUIManager ui, params string[] markers)
        {
            string marks = "";
            for (int i = 0; i < markers.Length; i += 2)
                if (SceneKit.Get<GameObject>(ui, markers[i]).activeInHierarchy) marks += " (" + markers[i + 1] + ")";
            return marks;
        }

        static IEnumerable<string> OpenPopups()
        {
            GameUIManager ui = GameUIManager.Instance_;
            if (ui == null) yield break;
            foreach (string field in new[] { "shopPopup_", "questPopup_", "rankPopup_", "slotPopup_", "rewardPopup_", "tvBonusPopup_", "reviewPopup_" })
            {
                Component popup = SceneKit.Get<Component>(ui, field);
                if (!popup.gameObject.activeSelf) continue;
                yield return field.Replace("Popup_", "").Replace("_", "");
                if (popup is RewardPopup)
                {
                    int card = Array.FindIndex(SceneKit.Get<GameObject[]>(popup, "rewardObject_"), c => c.activeSelf);
                    if (card >= 0) yield return RewardCards[card] + " card";
                }
            }
            foreach (string field in new[] { "policyPopup_", "removeAdsPopup_" })
                if (SceneKit.Get<GameObject>(ui, field).activeSelf) yield return field.Replace("Popup_", "");
            CommonPopup common = SceneKit.Get<CommonPopup>(ui, "commonPopup_");
            if (common.gameObject.activeSelf)
                foreach (string panel in new[] { "freeUpgrade_", "levelUp_", "unlocked_", "offlineReward_", "speedUp_", "information_" })
                    if (SceneKit.Get<Component>(common, panel).gameObject.activeSelf) yield return panel.TrimEnd('_');
            PlayGuide guide = ui.GetPlayGuidePopup;
            if (guide.gameObject.activeSelf)
            {
                GameObject[] phase2 = SceneKit.Get<GameObject[]>(guide, "guidePhase2Page_");
                int page = guide.GetPopupOpenIndex();
                if (page >= 0) yield return "guide page " + page;
                for (int i = 0; i < phase2.Length; i++)
                    if (phase2[i].activeInHierarchy) yield return "guide phase 2 page " + i;
            }
        }
    }
}
