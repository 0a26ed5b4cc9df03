// The host: does the engine's part in Unity's place. It builds the scenes and prefabs that Unity
// would load from scene and prefab assets, with the fields the Inspector would set, runs frames,
// and takes the player's commands. It holds no game logic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Seconds that each engine step of a wait command moves the clock on.
    /// </summary>
    public const float FrameTime = 0.1f;
    /// <summary>
    /// Short names for the component types most built objects get. Txt is CText, which derives from
    /// Text, so GetComponent&lt;Text&gt; also finds it.
    /// </summary>
    private static readonly Type Btn = typeof(Button), Txt = typeof(CText), Img = typeof(Image);

    /// <summary>Registers the prefabs, loads the Menu scene and runs its first frames.</summary>
    public static void Start()
    {
        // Templates go into Resources before the first scene load, under paths such as
        // UI/Dialog/DialogOK, which DialogMan loads.
        RegisterPrefabs();
        // Only Menu and Training get objects from this builder. Any other scene name, such as
        // Mission, builds nothing here.
        Engine.buildScene = scene =>
        {
            if (scene == "Menu")
                BuildMenu();
            else if (scene == "Training")
                BuildTraining();
        };
        SceneManager.LoadScene("Menu");
        // Two zero-length steps let the loaded scene run without moving game time, the same as
        // after every command.
        Settle();
    }

    /// <summary>Runs one command of the player: click, text, drag, wait or show.</summary>
    public static void Run(string line)
    {
        // The line splits into at most three parts: command, path, and the rest kept whole. So
        // text Canvas/Name hello world sets the text to hello world, and extra spaces between the
        // first parts are dropped.
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "click":
                // Every click handler on the object itself gets a fresh event. Handlers on its
                // parents are not called.
                foreach (IPointerClickHandler handler in Find(words[1]).GetComponents<IPointerClickHandler>())
                    handler.OnPointerClick(new PointerEventData());
                break;
            case "text":
                Find(words[1]).GetComponent<Text>().text = words.Length > 2 ? words[2] : "";
                break;
            case "drag":
                foreach (IDragHandler handler in Find(words[1]).GetComponents<IDragHandler>())
                    handler.OnDrag(new PointerEventData { delta = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), 0) });
                break;
            case "wait":
                // Time advances in whole 0.1 s steps, so wait 0.3 runs three steps. The 0.001
                // margin keeps a total that float rounding leaves just under the target from
                // adding an extra step. A value that is not a multiple of 0.1 rounds up: wait 0.25
                // compares 0.3 against 0.249 and stops after three steps.
                for (float t = 0; t < float.Parse(words[1], CultureInfo.InvariantCulture) - 0.001f; t += FrameTime)
                    Engine.Step(FrameTime);
                break;
            case "show":
                Console.Write(Screen());
                break;
            default:
                throw new ArgumentException("Unknown command: " + words[0]);
        }
        // Each command that finishes, show included, ends with the same two zero-length steps.
        Settle();
    }

    /// <summary>Each active object's path, with its text, sprite, slider value and whether it can be tapped.</summary>
    public static string Screen()
    {
        // Writes one line per active object in walk order, such as Canvas/TopMenu/Gold "250" or a
        // path ending btnEquip (tap). Its parts always come in the order text, sprite, slider,
        // button.
        StringBuilder screen = new StringBuilder();
        foreach (var (path, go) in ActiveObjects())
        {
            screen.Append(path);
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Slider slider = go.GetComponent<Slider>();
            Button button = go.GetComponent<Button>();
            if (text != null)
                screen.Append(" \"" + text.text + "\"");
            // A sprite name prints only when the image is enabled and has a sprite, so a cleared
            // or disabled image adds nothing.
            if (image != null && image.enabled && image.sprite != null)
                screen.Append(" [" + image.sprite.name + "]");
            if (slider != null)
                screen.Append(" = " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            if (button != null)
                screen.Append(button.interactable ? " (tap)" : " (off)");
            screen.AppendLine();
        }
        return screen.ToString();
    }

    /// <summary>The active object at this path, or at the end of a longer one.</summary>
    public static GameObject Find(string path)
    {
        // The first match in walk order wins. A suffix must begin after a slash, so Gold matches
        // Canvas/TopMenu/Gold but not a name ending in RewardGold. With no match, FirstOrDefault
        // gives a default tuple whose go is null, and the ?? turns that into an exception.
        return ActiveObjects().FirstOrDefault(o => o.path == path || o.path.EndsWith("/" + path)).go
            ?? throw new ArgumentException("Nothing active is named " + path);
    }

    /// <summary>
    /// Recomputed on every call, so objects hidden or shown by the last command are seen at once.
    /// </summary>
    private static IEnumerable<(string path, GameObject go)> ActiveObjects()
    {
        return Engine.Roots.Where(r => r.activeSelf).SelectMany(r => Walk(r, r.name));
    }

    /// <summary>
    /// Walks depth-first, each parent before its children in transform order. An inactive child is
    /// skipped together with its whole subtree, so each object yielded is active along with every
    /// ancestor below the root.
    /// </summary>
    private static IEnumerable<(string, GameObject)> Walk(GameObject go, string path)
    {
        yield return (path, go);
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf)
            {
                foreach (var item in Walk(child.gameObject, path + "/" + child.name))
                    yield return item;
            }
        }
    }

    private static void Settle()
    {
        Engine.Step(0);
        Engine.Step(0);
    }

    /// <summary>
    /// Creates a named object under parent, or as a root when parent is null, and adds each given
    /// component type. Null entries are skipped, which lets Ns(map, null, ...) make plain objects.
    /// </summary>
    private static Transform N(Transform parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent);
        foreach (Type type in components.Where(t => t != null))
            go.AddComponent(type);
        return go.transform;
    }

    private static void Ns(Transform parent, Type component, params string[] names)
    {
        foreach (string name in names)
            N(parent, name, component);
    }

    /// <summary>
    /// Used where a field must point at the new component, the way an Inspector reference would.
    /// </summary>
    private static T C<T>(Transform parent, string name)
    {
        return N(parent, name, typeof(T)).GetComponent<T>();
    }

    private static void Hide(Transform t)
    {
        t.gameObject.SetActive(false);
    }

    private static void BuildMenu()
    {
        Transform canvas = N(null, "Canvas");
        Ns(N(canvas, "TopMenu", typeof(TopMenu)), Txt, "Dollar", "Gold", "Rank");
        Transform screens = N(canvas, "Screens");

        Transform map = N(screens, "WorldMapScene", typeof(WorldMapScene));
        Ns(map, Btn, "btnWeaponShop", "btnStore", "btnInviteFriend", "btnEvent", "btnTest", "btnDailyLogin", "btnQuickPlay");
        N(N(map, "btnQuest", Btn), "ExclamationMark", Img);
        N(N(map, "btnArchievement", Btn), "ExclamationMark", Img);
        N(N(map, "btnTraining", Btn), "TrainingCount", Txt);
        Ns(map, null, "P_Downtown", "P_Harbor", "P_Hospital");
        Transform tools = N(map, "DesignerToolBox");
        Ns(tools, Btn, "btnPlay", "btnResetData");
        N(tools, "LevelNum", typeof(Text));

        Transform shop = N(screens, "WeaponShopScene", typeof(WeaponShopScene));
        N(shop, "BottomGunContent");
        Ns(N(shop, "GunTech"), typeof(Slider), "Damage", "Accuracy", "FireRate", "Recoil", "ReloadTime");
        Ns(shop, Txt, "GunName", "StarNum", "GunDesc", "GunAmmo");
        Transform buyAmmo = N(shop, "btnBuyAmmo", Btn);
        N(buyAmmo, "MoneyIcon", Img);
        Ns(buyAmmo, Txt, "TextBullets", "CText");
        // Both action buttons carry BtnEquip, whose Awake looks up the Label and Price children by
        // name.
        Ns(N(shop, "btnEquip", Btn, typeof(BtnEquip)), Txt, "Label", "Price");
        Ns(N(shop, "btnUpgrade", Btn, typeof(BtnEquip)), Txt, "Label", "Price");
        N(shop, "GunRotationInput", typeof(Dragable));
        // These fields are filled here as the Inspector would fill them.
        WeaponShopScene weaponShop = shop.GetComponent<WeaponShopScene>();
        weaponShop.scanningLight = N(shop, "ScanningLight");
        weaponShop.viewingWeaponContainer = N(shop, "ViewingWeapon");

        Transform store = N(screens, "StoreScene");
        // Rows are named after the BoostItem members because Controller finds each row by
        // item.ToString() when the store opens.
        foreach (string boost in Enum.GetNames(typeof(Constants.BoostItem)))
        {
            Transform row = N(store, boost, typeof(StoreBoost));
            Ns(row, Img, "Icon", "IconInf");
            Ns(row, Txt, "Price", "Amount");
        }

        QuestScene quest = C<QuestScene>(screens, "QuestScene");
        quest.questContainer = N(quest.transform, "QuestContainer");
        quest.btnClaimAllQuest = C<Button>(quest.transform, "btnClaimAll");
        quest.completeDailyQuestReward = C<CText>(quest.transform, "ClaimAllReward");

        ArchievementScene archievement = C<ArchievementScene>(screens, "ArchievementScene");
        archievement.archievementContainer = N(archievement.transform, "ArchievementContainer");

        InviteFriendScene invite = C<InviteFriendScene>(screens, "InviteFriendScene");
        invite.targets = N(invite.transform, "Targets");
        // Three invite tiers, Target1 to Target3, each with a friend count text and a gold reward
        // text.
        for (int i = 1; i <= 3; i++)
            Ns(N(invite.targets, "Target" + i), Txt, "FriendAmount", "GoldReward");
        invite.slider = C<Slider>(invite.transform, "Slider");
        invite.txtRewardGold = C<CText>(invite.transform, "RewardGold");
        invite.btnClaim = C<Button>(invite.transform, "btnClaim");
        invite.btnInvite = C<Button>(invite.transform, "btnInvite");

        MissionInfoScene info = C<MissionInfoScene>(screens, "MissionInfoScene");
        info.missionName = C<CText>(info.transform, "MissionName");
        info.missionDesc = C<CText>(info.transform, "MissionDesc");
        info.rewardExp = C<CText>(info.transform, "RewardExp");
        info.rewardDollar = C<CText>(info.transform, "RewardDollar");
        info.rewardGold = C<CText>(info.transform, "RewardGold");
        info.recommendWeapon = C<Image>(info.transform, "RecommendWeapon");
        info.missionThumnail = C<Image>(info.transform, "Thumbnail");
        info.btnAccept = C<Button>(info.transform, "btnAccept");

        // Every screen but the map gets a btnClose that hides that screen and shows the map again.
        // The listener captures current, the screen of this iteration.
        foreach (Transform screen in screens)
        {
            if (screen == map)
                continue;
            Transform current = screen;
            C<Button>(screen, "btnClose").onClick.AddListener(() =>
            {
                current.gameObject.SetActive(false);
                map.gameObject.SetActive(true);
            });
            // Every screen except the map and InviteFriendScene starts hidden, so those two are
            // both active after the build.
            if (screen != invite.transform)
                Hide(screen);
        }

        TutorialHandler tutorial = C<TutorialHandler>(canvas, "Tutorial");
        tutorial.magnify = (RectTransform)N(tutorial.transform, "Magnify");
        tutorial.btn = C<Button>(tutorial.magnify, "btnTutorial");
        // Points the tutorial at the map's quick-play button and at the mission info accept
        // button, both built above.
        tutorial.btnQuickPlay = (RectTransform)map.Find("btnQuickPlay");
        tutorial.btnFight = (RectTransform)info.btnAccept.transform;
        Hide(tutorial.magnify);

        // Built on every Menu load. Controller's Awake destroys this copy when an earlier instance
        // already exists.
        N(null, "Controller", typeof(Controller));
    }

    private static void BuildTraining()
    {
        Transform trainer = N(null, "Trainer", typeof(Trainer));
        Transform points = N(trainer, "SpawnPoints");
        for (int i = 0; i < 4; i++)
            N(points, "Point" + (i + 1)).localPosition = new Vector3(i * 3 - 4.5f, 0, 10);
        trainer.GetComponent<Trainer>().spawnPoints = points;
        Transform hud = N(null, "HUD", typeof(IngameHUD));
        Hide(N(hud, "Hit"));
        C<CText>(hud, "Life").text = "3";
        Transform failed = N(hud, "MissionFailed");
        N(failed, "Reason", Txt);
        // The failure panel and its Reason text start hidden.
        Hide(failed);
    }

    /// <summary>
    /// Builds each template once as a root object and stores it in Resources under the path the
    /// game code loads it from.
    /// </summary>
    private static void RegisterPrefabs()
    {
        Transform level = N(null, "LevelChoose", Btn, typeof(LevelChoose));
        N(level, "Level", Txt);
        Resources.Add("Misc/LevelChoose", level.gameObject);

        Transform gun = N(null, "GunInShop", Btn, typeof(GunInShop));
        N(gun, "Name", Txt);
        N(gun, "Thumbnail", Img);
        foreach (string mark in new[] { "Selected", "Lock", "Equipped" })
            Hide(N(gun, mark));
        Resources.Add("Misc/GunInShop", gun.gameObject);
        // One shop model per ZCGun member, None included, named and keyed by its sprite name from
        // Mapping.
        foreach (Constants.ZCGun model in Enum.GetValues(typeof(Constants.ZCGun)))
        {
            Transform view = N(null, Mapping.GetGunSprite(model));
            N(view, "Model", typeof(Renderer));
            Resources.Add("WeaponInShop/" + Mapping.GetGunSprite(model), view.gameObject);
        }

        Transform questItem = N(null, "QuestItem");
        Ns(questItem, Txt, "Title", "Count", "Amount");
        N(questItem, "Icon", Img);
        N(N(questItem, "btnClaim", Btn), "CText", Txt);
        Resources.Add("UI/QuestItem", questItem.gameObject);

        Transform archievementItem = N(null, "ArchievementItem");
        Transform skulls = N(archievementItem, "YelloSkullContainer");
        // Four skulls, all hidden at first, one per claim tier. GameUtils counts an achievement as
        // fully claimed at four claims.
        for (int i = 1; i <= 4; i++)
            Hide(N(skulls, "Skull" + i, Img));
        Ns(archievementItem, Txt, "Title", "Price");
        Ns(archievementItem, typeof(Slider), "Slider");
        Ns(archievementItem, Btn, "btnClaim");
        Resources.Add("UI/ArchievementItem", archievementItem.gameObject);

        Transform dialogOK = N(null, "DialogOK", typeof(DialogOK));
        N(dialogOK, "Text", Txt);
        N(dialogOK, "btnOK", Btn);
        Resources.Add("UI/Dialog/DialogOK", dialogOK.gameObject);

        Transform dailyBonus = N(null, "DialogDailyBonus", typeof(DialogDailyBonus));
        Transform days = N(dailyBonus, "Days");
        // Seven days, each with an amount text and a Today marker.
        for (int i = 1; i <= 7; i++)
        {
            Transform day = N(days, "Day" + i);
            N(day, "Amount", Txt);
            N(day, "Today");
        }
        Ns(dailyBonus, Btn, "btnClaim", "btnClose");
        Resources.Add("UI/Dialog/DialogDailyBonus", dailyBonus.gameObject);

        Transform firstCharge = N(null, "DialogFirstTimeCharge", typeof(DialogFirstTimeCharge));
        N(firstCharge, "Amount", Txt);
        Ns(firstCharge, Btn, "btnBuy", "btnClose");
        Resources.Add("UI/Dialog/DialogFirstTimeCharge", firstCharge.gameObject);

        Transform equip = N(null, "DialogEquipWeapon", typeof(DialogEquipWeapon));
        N(equip, "Text", Txt);
        Ns(equip, Btn, "btnOK", "btnClose");
        Resources.Add("UI/Dialog/DialogEquipWeapon", equip.gameObject);

        // Four targets, bia1 to bia4, each with a Bia and a Renderer.
        for (int i = 1; i <= 4; i++)
            Resources.Add("Bia/bia" + i, N(null, "bia" + i, typeof(Bia), typeof(Renderer)).gameObject);
    }
}
