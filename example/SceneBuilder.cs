/*
 * Turns the data folder into running scenes and acts as the scenes' button events. Register loads
 * the five JSON arrays and the language table once, gives each record its sprites, and hands the
 * host one builder for each of scenes 0, 1 and 2, so it must run before any scene loads. When the
 * host loads a scene, Build clears the listener list, creates a new hierarchy under Scene_n and
 * fills every field the game scripts read, joining them through the GameManager. Listeners are
 * only recorded in _Wires. Click, reached from a typed line, finds a tappable button by target
 * name, handler and arguments, then invokes every listener of that button by reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of a scene load: builds scene 0, 1 or 2 with every object and public field the
/// scripts read (inspector values, animator events, placeholder art) and the data assets from data/.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Set by Register before any Load call, because Load combines it with each file name.
    /// </summary>
    static string _DataDir;
    /// <summary>
    /// The same record arrays are handed to every scene build, so the sprites assigned in Register
    /// are assigned once and shared by all scenes.
    /// </summary>
    static LotteryInfo[] _Lotteries;
    static ItemInfo[] _Items;
    static FriendInfo[] _Friends;
    static PartTimeInfo[] _PartTimes;
    static LuckyCatEventInfo[] _LuckyCats;
    /// <summary>
    /// The raw text of language.tsv. It feeds both the LanguageControl's TextAsset and English,
    /// which reads inspector texts from it.
    /// </summary>
    static string _Language;
    /// <summary>
    /// One entry per listener, in the order Wire was called. A button with two listeners has two
    /// entries. Build empties the list, so only the current scene's buttons can be tapped.
    /// </summary>
    static readonly List<(GameObject button, UnityEngine.Object target, string method, object[] args)> _Wires =
        new List<(GameObject, UnityEngine.Object, string, object[])>();

    /// <summary>
    /// Registers the three scenes with the engine's SceneManager, reading the data from dataDir.
    /// </summary>
    public static void Register(string dataDir)
    {
        // Must come before the Load calls below, which read it.
        _DataDir = dataDir;
        _Lotteries = Load<LotteryInfo>("lotteries.json");
        _Items = Load<ItemInfo>("items.json");
        _Friends = Load<FriendInfo>("friends.json");
        _PartTimes = Load<PartTimeInfo>("parttimes.json");
        _LuckyCats = Load<LuckyCatEventInfo>("luckycats.json");
        // Kept as unparsed text. Build hands it on whole, and English splits it only when an
        // achievement name is looked up.
        _Language = File.ReadAllText(Path.Combine(dataDir, "language.tsv"));
        foreach (LotteryInfo l in _Lotteries)
        {
            // Sprite names come from the record's index: a lottery with _Int_LotteryIndex 3 gets
            // "Lottery/Icon_3".
            l._Sprite_Icon = Art("Lottery/Icon_" + l._Int_LotteryIndex);
            // Every lottery gets a WinSlot sprite of the same name, but Art makes a separate
            // Sprite object for each.
            l._Sprite_WinSlot = Art("Lottery/WinSlot");
        }
        foreach (ItemInfo i in _Items)
        {
            // Item and sub-item sprites are both keyed by _Int_SpriteIndex, not by the item's
            // position in the array.
            i._Sprite_Item = Art("Item/Item_" + i._Int_SpriteIndex);
            i._Sprite_SubItem = Art("Item/SubItem_" + i._Int_SpriteIndex);
        }
        foreach (FriendInfo f in _Friends)
        {
            f._Srite_Basic = Art("Friend/Friend_" + f._Int_Index);
        }
        foreach (PartTimeInfo p in _PartTimes)
        {
            p._Sprite_Icon = Art("PartTime/Icon_" + p._Int_Index);
        }
        for (int scene = 0; scene < 3; scene++)
        {
            // The copy gives each lambda its own scene number. All three lambdas would share the
            // single for variable and see its final value 3 when they run.
            int n = scene;
            // Nothing is built here. Build runs only when the host loads that scene number, and it
            // runs again on each load.
            Host.RegisterScene(n, () => Build(n));
        }
    }

    static T[] Load<T>(string file)
    {
        // System.Text.Json binds only properties unless IncludeFields is set. The info classes are
        // filled through public fields such as _Int_LotteryIndex.
        var options = new JsonSerializerOptions { IncludeFields = true };
        // The file must hold a JSON array at top level. A missing file or a malformed one throws
        // here, inside Register.
        return JsonSerializer.Deserialize<T[]>(File.ReadAllText(Path.Combine(_DataDir, file)), options);
    }

    #region Parts
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // A null parent leaves the object at the root. This is how the scene root and the coin
            // prefabs are made.
            go.transform.SetParent(parent);
        }
        // Set after parenting. An inactive object also makes all its descendants inactive in
        // hierarchy, which Click checks, so their buttons can't be tapped until a script shows the
        // object.
        go.SetActive(active);
        return go;
    }

    static T Make<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "", float width = 300)
    {
        Text t = Make<Text>(name, parent);
        t.text = text;
        // Every label is 40 high. Only the width varies; the news lines use 600.
        t.rectTransform.sizeDelta = new Vector2(width, 40);
        return t;
    }

    static Image Pic(string name, Transform parent, bool active = true)
    {
        Image image = Make<Image>(name, parent, active);
        // The sprite is named after the object, so every "Cover" or "Icon" picture gets a sprite
        // of that same short name.
        image.sprite = Art(name);
        return image;
    }

    static Button Btn(string name, Transform parent, out Image image)
    {
        image = Pic(name, parent);
        // The Button sits on the picture's own object. Its transform's parent is therefore the
        // cell that Covered inspects.
        return image.gameObject.AddComponent<Button>();
    }

    /// <summary>
    /// Adds a listener to the button's click event, as the scene's inspector does: that handler
    /// on the target, with those arguments.
    /// </summary>
    static void Wire(Component button, UnityEngine.Object target, string method, params object[] args)
    {
        // No event is subscribed. The tuple is kept until Click looks it up or the next Build
        // clears the list.
        _Wires.Add((button.gameObject, target, method, args));
    }

    /// <summary>
    /// Taps the first button that has this handler, with these arguments, among its listeners
    /// and that a player could tap: on screen, interactable and not under its cell's cover (a
    /// shown cover takes the taps of a locked cell). Its click event calls each of its listeners
    /// in order. False when no such button is there.
    /// </summary>
    public static bool Click(string objectName, string method, string[] args)
    {
        // Wired arguments are compared after converting each typed word to the wired value's type.
        // For example, "LuckyCat InitLuckyCatEvent 2" converts "2" to int 2, which equals the int
        // 2 wired on Cat_2. A different argument count never matches.
        GameObject button = _Wires.Where(w => w.target.name == objectName && w.method == method && w.args.Length == args.Length
                && w.args.Select((a, i) => a.Equals(Convert(args[i], a.GetType()))).All(same => same))
            .Select(w => w.button)
            .FirstOrDefault(b => b.activeInHierarchy && !Covered(b.transform.parent) && (b.GetComponent<Button>() == null || b.GetComponent<Button>().interactable));
        if (button == null)
        {
            return false;
        }
        // The matches are copied to an array before any handler runs. A handler that changes
        // _Wires, as a scene build does by clearing it, then can't disturb the loop.
        foreach (var w in _Wires.Where(w => w.button == button).ToArray())
        {
            // Picks the first public method with that name and parameter count, inherited ones
            // included, such as GameObject.SetActive. An exception thrown inside the handler
            // arrives wrapped in TargetInvocationException, which Program.Tap reports.
            w.target.GetType().GetMethods().First(m => m.Name == w.method && m.GetParameters().Length == w.args.Length).Invoke(w.target, w.args);
        }
        return true;
    }

    static object Convert(string value, Type type)
    {
        if (type == typeof(bool))
        {
            // Only "1" and "true" give true. Any other word, such as "yes", gives false, so
            // "AchieveView SetActive yes" matches the close button's false wire.
            return value == "1" || value == "true";
        }
        // Numbers are parsed with the invariant culture. A word that can't be parsed, such as
        // "abc" for an int, makes ChangeType throw a FormatException out of Click.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static bool Covered(Transform cell)
    {
        // Looks only at direct children named "Cover" and uses activeSelf. A shown cover therefore
        // blocks every button that is a sibling of it in that cell.
        return cell != null && Enumerable.Range(0, cell.childCount).Any(i => cell.GetChild(i).gameObject.name == "Cover" && cell.GetChild(i).gameObject.activeSelf);
    }

    // A text of the language table's English column, as an inspector value.
    static string English(string key)
    {
        // Takes the first row whose first cell is the key and returns its second cell. Trim
        // removes a trailing carriage return from CRLF lines. A missing key makes First throw.
        return _Language.Split('\n').Select(line => line.Split('\t')).First(cells => cells[0] == key)[1].Trim();
    }

    static Sprite Art(string name)
    {
        // A new Sprite is made on every call. Nothing is cached, so equal names still give
        // distinct objects.
        return new Sprite(name);
    }

    static Sprite[] Arts(string name, int count)
    {
        // Names are suffixed 0 to count-1: Arts("Player/Player_", 8) gives Player/Player_0 through
        // Player/Player_7.
        return Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();
    }

    static AudioClip Clip(string name, float length)
    {
        return new AudioClip(name, length);
    }

    static AudioSource Sound(string name, Transform parent, float length)
    {
        AudioSource source = Make<AudioSource>(name, parent);
        // The clip's length comes from the caller, such as 120 for the normal BGM.
        source.clip = Clip(name, length);
        return source;
    }

    #endregion

    static void Build(int scene)
    {
        // Dropping the old listeners first keeps Click from reaching objects of a previously built
        // scene.
        _Wires.Clear();
        // Everything in the scene hangs under this root, so each load has its own Scene_n tree.
        var root = Make("Scene_" + scene, null).transform;
        GameManager gm = Make<GameManager>("GameManager", root);
        gm._Int_SceneNum = scene;
        gm._Int_TaxRate = 20;
        gm._Int_MAXLeaderboradCount = 50;
        // Scene 0 gets only the first 28 lotteries. Later scenes get the whole array, and that
        // length also sets the number of lottery cells in the tab.
        gm._Arr_LotteryInfo = scene == 0 ? _Lotteries.Take(28).ToArray() : _Lotteries;
        gm._Arr_ItemInfo = _Items;
        gm._Arr_FriendInfo = _Friends;
        gm._Arr_PartTimeInfo = _PartTimes;

        // Language, money, sound
        LanguageControl language = Make<LanguageControl>("LanguageControl", root);
        language._TextAsset_Language = new TextAsset(_Language);
        // Two fonts in this order, English first and then Korean.
        language._Arr_Font = new[] { new Font("Font_EN"), new Font("Font_KR") };
        gm._LanguageControl = language;

        var hud = Make("HUD", root).transform;
        MoneyControl money = Make<MoneyControl>("MoneyControl", root);
        money._Text_Money = Label("Money", hud);
        money._Text_Gem = Label("Gem", hud);
        gm._MoneyControl = money;
        RectTransform moneyBag = Pic("MoneyBag", hud).rectTransform;
        // The money and gem bags are placed at (-4, 9) and (4, 9). The same rect transforms are
        // passed to BuildCoins as the coins' destinations.
        moneyBag.position = new Vector3(-4, 9, 0);
        RectTransform gemBag = Pic("GemBag", hud).rectTransform;
        gemBag.position = new Vector3(4, 9, 0);

        gm._SoundControl = BuildSound(root);

        // Room: background, player, friends, items, girls
        var room = Make("Room", root).transform;
        BackGround background = Make<BackGround>("BackGround", room);
        background._GameManager = gm;
        background._SpriteRenderer = background.gameObject.AddComponent<SpriteRenderer>();
        // The scene number ends the path prefix, so scene 1 reads from "BackGround/Scene1_".
        background._Str_Path = "BackGround/Scene" + scene + "_";
        gm._BackGround = background;

        Player player = Make<Player>("Player", room);
        player._GameManager = gm;
        player._Animator = player.gameObject.AddComponent<Animator>();
        player._SpriteRenderer = player.gameObject.AddComponent<SpriteRenderer>();
        player._Arr_PlayerSprite = Arts("Player/Player_", 8);
        Comment_Player comment = Make<Comment_Player>("Comment_Player", hud);
        comment._GameManager = gm;
        comment._LanguageControl = language;
        comment._Tr_Player = player.transform;
        // The cast expects the engine to give a component under the HUD a RectTransform. It throws
        // if the transform is a plain Transform.
        comment._Rtr_This = (RectTransform)comment.transform;
        // The speech bubble starts hidden. Its Comment label inherits that inactive state until
        // the bubble is shown.
        comment._CommentUI = Make("CommentBubble", comment.transform, false);
        comment._Text_Comment = Label("Comment", comment._CommentUI.transform);
        comment._Int_MaxNumOfPublicComment = 5;
        // Eight entries, each 2.
        comment._Arr_MaxNumOfComment = Enumerable.Repeat(2, 8).ToArray();
        comment._Float_MinTime = 8;
        comment._Float_DisappearTime = 3;
        player._Comment_Player = comment;
        gm._Player = player;

        gm._Arr_Friends = new Friend[4];
        for (int i = 0; i < 4; i++)
        {
            Friend friend = Make<Friend>("Friend_" + i, room);
            // With i from 0 to 3, the friends stand at x = -6, -2, 2 and 6.
            friend.transform.position = new Vector3(-6 + i * 4, -2, 0);
            friend._GameManager = gm;
            friend._Tr_Friend = friend.transform;
            // Records the x the friend was placed at, read after the line above has set the
            // position.
            friend._FloatOrigin_X = friend.transform.position.x;
            friend._SpriteRenderer = friend.gameObject.AddComponent<SpriteRenderer>();
            // The renderer starts off, so friends are drawn only once a script enables them.
            friend._SpriteRenderer.enabled = false;
            friend._Gobj_Fever = Make("Fever", friend.transform, false);
            // Each income label gets its own FriendIncome_i holder under the HUD, so Show lists it
            // as FriendIncome_i/Income.
            friend._Text_Income = Label("Income", Make("FriendIncome_" + i, hud).transform);
            friend._Rtr_Income = friend._Text_Income.rectTransform;
            friend._Int_IncomeTextFrame = 30;
            friend._Float_IncomeTextSpeed = 1;
            friend._Animator = friend.gameObject.AddComponent<Animator>();
            for (int c = 0; c < 4; c++)
            {
                // Registers ShowIncomeText on each of the four GetPrize_0 to GetPrize_3 clips of
                // this friend's animator.
                friend._Animator.AddEvent("GetPrize_" + c, 0.5f, "ShowIncomeText");
            }
            gm._Arr_Friends[i] = friend;
        }

        // One slot per object index up to the highest one used. If the highest _Int_ObjectIndex is
        // 40, 41 objects are built, including indices no item uses.
        int objectCount = _Items.Max(i => i._Int_ObjectIndex) + 1;
        gm._Arr_Items = new Item[objectCount];
        for (int i = 0; i < objectCount; i++)
        {
            GameObject go = Make("Object_" + i, room, false);
            // Nine objects per row. Index 10 is in column 1, row 1, so it sits at (-6, 3).
            go.transform.position = new Vector3(-8 + (i % 9) * 2, 4 - (i / 9), 0);
            // Objects 1 and 4 get Item_Table, 35 gets Item_Closet, and all others get the plain
            // Item.
            Item item = i == 1 || i == 4 ? go.AddComponent<Item_Table>() : i == 35 ? go.AddComponent<Item_Closet>() : go.AddComponent<Item>();
            if (i == 0)
            {
                // Object 0 is the only tagged object.
                go.tag = "Spoon";
            }
            // Object 35 gets exactly two renderers. Every other object gets at least four, or more
            // if an item there has a larger _Int_ObjectCount: counts 2 and 6 give 6, and no items
            // at all gives max(4, 1) = 4.
            int renderers = i == 35 ? 2 : Math.Max(4, _Items.Where(x => x._Int_ObjectIndex == i).Select(x => x._Int_ObjectCount).DefaultIfEmpty(1).Max());
            item._Arr_SpriteRenderer = new SpriteRenderer[renderers];
            item._Arr_SubRenderer = new SpriteRenderer[renderers];
            for (int r = 0; r < renderers; r++)
            {
                GameObject part = Make("Part_" + r, go.transform);
                // Each part is one unit to the right of the previous one, starting at the object's
                // own position.
                part.transform.position = new Vector3(go.transform.position.x + r, go.transform.position.y, 0);
                item._Arr_SpriteRenderer[r] = part.AddComponent<SpriteRenderer>();
                // The sub renderer is a child of its part, so it moves with that part.
                item._Arr_SubRenderer[r] = Make<SpriteRenderer>("Sub_" + r, part.transform);
            }
            item._GameManager = gm;
            item._Animator = go.AddComponent<Animator>();
            gm._Arr_Items[i] = item;
        }

        gm._Arr_Girl = new Girl[6];
        for (int i = 0; i < gm._Arr_Girl.Length; i++)
        {
            Girl girl = Make<Girl>("Girl_" + i, room, false);
            // Six girls, built inactive, from x = -4 in steps of 1.5 up to 3.5.
            girl.transform.position = new Vector3(-4 + i * 1.5f, -3, 0);
            girl._SpriteRenderer = girl.gameObject.AddComponent<SpriteRenderer>();
            girl._Rigidbody = girl.gameObject.AddComponent<Rigidbody2D>();
            girl._Animator = girl.gameObject.AddComponent<Animator>();
            girl._Animator.AddBoolEvent("IsMove", "Move");
            girl._Float_MoveSpeed = 0.05f;
            girl._Float_MAX_X = 6;
            girl._Float_MIN_X = -6;
            gm._Arr_Girl[i] = girl;
        }

        // Ticket, prize banner, scratch motion, coins
        var ticketArea = Make("Ticket", hud).transform;
        Stamp stamp = Make<Stamp>("Stamp", ticketArea);
        stamp._Animator = stamp.gameObject.AddComponent<Animator>();
        stamp._Image_Stamp = stamp.gameObject.AddComponent<Image>();
        PrizeEffect prize = Make<PrizeEffect>("PrizeEffect", ticketArea);
        prize._GameManager = gm;
        prize._Text_PrizeText = Label("Prize", prize.transform);
        prize._Animator = prize.gameObject.AddComponent<Animator>();
        // The PrizeEffect's GetPrize clip is given the EndAnimating event.
        prize._Animator.AddEvent("GetPrize", 1f, "EndAnimating");
        prize._1stPrizeAnimator = Make<Animator>("FirstPrize", ticketArea);
        prize._Stamp = stamp;
        for (int g = 0; g < 6; g++)
        {
            // Six stamp clips, Stamp_0 to Stamp_5, each registering EndAnimation on the stamp's
            // animator.
            stamp._Animator.AddEvent("Stamp_" + g, 0.5f, "EndAnimation");
        }

        Lottery lottery = Make<Lottery>("Lottery", ticketArea);
        lottery._GameManager = gm;
        lottery._PrizeEffect = prize;
        lottery._Image_Ticket = lottery.gameObject.AddComponent<Image>();
        lottery._Sprite_Normal = Art("Lottery/Ticket");
        lottery._Sprite_Golden = Art("Lottery/Ticket_Golden");
        gm._Lottery = lottery;

        ScratchMotion motion = Make<ScratchMotion>("ScratchMotion", ticketArea);
        motion._SpriteRenderer = motion.gameObject.AddComponent<SpriteRenderer>();
        motion._Arr_SpoonSprite = Arts("Spoon/Scratch_", 8);
        motion._Sprite_CatPaw = Art("Cat/Paw");
        // Four tint colors for the scratch motion.
        motion._Arr_Color = new[] { new Color(1, 0.9f, 0.6f), new Color(0.7f, 0.9f, 1), new Color(0.8f, 1, 0.7f), new Color(1, 0.7f, 0.8f) };
        // The motion shares the lottery's ticket Image instead of getting its own.
        motion._Image_Ticket = lottery._Image_Ticket;
        gm._ScratchMotion = motion;
        // The ticket's single button. The typed line "GameManager OnClickedScratchButton" reaches
        // it.
        Wire(Btn("ScratchButton", ticketArea, out _), gm, "OnClickedScratchButton");

        gm._CoinAnimation = BuildCoins(root, gm, moneyBag, gemBag);

        // Gauges, meters, status, buffs
        FeverGauge fever = Make<FeverGauge>("FeverGauge", hud);
        fever._GameManager = gm;
        // The bar's rect is also stored separately, then given a fixed width of 300 and a height
        // of 20.
        fever._Image_Bar = Pic("FeverBar", fever.transform);
        fever._Rtr_Bar = fever._Image_Bar.rectTransform;
        fever._Rtr_Bar.sizeDelta = new Vector2(300, 20);
        fever._Int_IncUnit = 10;
        fever._Int_MaxGauge = 1000;
        fever._Int_Threshold = 500;
        fever._Int_DecUnit = 2;
        fever._Int_DecBoostThreshold = 10;
        // Three bar colors, in this order: white, red, gold.
        fever._Arr_BarColor = new[] { new Color(1, 1, 1), new Color(1, 0.3f, 0.3f), new Color(1, 0.8f, 0.2f) };
        gm._FeverGauge = fever;

        MPSMeter meter = Make<MPSMeter>("MPSMeter", hud);
        meter._Text_MPS = Label("MPS", meter.transform);
        gm._MPSMeter = meter;

        StatusView status = Make<StatusView>("StatusView", hud);
        status._GameManager = gm;
        status._Text_Luk = Label("Luk", status.transform);
        status._Text_Int = Label("Int", status.transform);
        status._Text_Will = Label("Will", status.transform);
        status._Text_Mood = Label("Mood", status.transform);
        status._Text_Pop = Label("Pop", status.transform);
        gm._StatusView = status;

        BuffManager buff = Make<BuffManager>("BuffManager", hud);
        buff._GameManager = gm;
        buff._Image_AutoScratch = Pic("AutoScratch", buff.transform, false);
        buff._Text_TimerAutoScratch = Label("Timer", buff._Image_AutoScratch.transform);
        buff._Image_CatScratch = Pic("CatScratch", buff.transform, false);
        buff._Text_TimerCatScratch = Label("Timer", buff._Image_CatScratch.transform);
        buff._image_DoubleIncome = Pic("DoubleIncome", buff.transform, false);
        buff._Text_TimerDoubleIncome = Label("Timer", buff._image_DoubleIncome.transform);
        buff._Int_MaxBufTime_AutoScratch = 30;
        buff._Int_MaxBufTime_CatScratch = 30;
        buff._Int_MaxBufTime_DoubleIncome = 60;
        buff._Float_AutoScratchFrame = 0.1f;
        gm._BufManager = buff;

        FlowTextView flow = Make<FlowTextView>("FlowTextView", hud);
        flow._Rtr_Frame = (RectTransform)flow.transform;
        flow._Text_FlowText_0 = Label("News_0", flow.transform, "", 600);
        flow._Text_FlowText_1 = Label("News_1", flow.transform, "", 600);
        // The news lines are fixed English strings, not keys into the language table.
        flow._Arr_FlowString = new[] { "Record jackpot won across town!", "Lucky cats seen near the lottery kiosk", "Scratch cards sell out again" };
        flow._Float_FlowSpeed = 5;
        flow._Float_Interval = 3;

        // Notices and popups
        var popups = Make("PopUps", root).transform;
        // The notice is built hidden, so its OK button can't be tapped until a script shows it.
        NoticeView notice = Make<NoticeView>("Notice", popups, false);
        notice._LanguageControl = language;
        notice._SoundControl = gm._SoundControl;
        notice._Text_Title = Label("Title", notice.transform);
        notice._Text_Description = Label("Description", notice.transform);
        Wire(Btn("OK", notice.transform, out _), notice, "OnClicked_OKButton");

        NoticeView_Reward rewardNotice = Make<NoticeView_Reward>("RewardNotice", popups, false);
        rewardNotice._LanguageControl = language;
        rewardNotice._SoundControl = gm._SoundControl;
        rewardNotice._Text_Title = Label("Title", rewardNotice.transform);
        rewardNotice._Text_Description = Label("Description", rewardNotice.transform);
        rewardNotice._Image_Icon = Pic("Icon", rewardNotice.transform);
        rewardNotice._Sprite_Gem = Art("UI/Gem");
        rewardNotice._SPrite_Coin = Art("UI/Coin");
        Wire(Btn("OK", rewardNotice.transform, out _), rewardNotice, "OnClicked_OKButton");

        ShopControl shop = Make<ShopControl>("ShopControl", root);
        shop._GameManager = gm;
        // The shop starts with 100 in _Int_Gem.
        shop._Int_Gem = 100;
        shop._NoticeView_Reward = rewardNotice;
        NoticeView_YorN yesNo = Make<NoticeView_YorN>("NoticeYorN", popups, false);
        yesNo._GameManager = gm;
        yesNo._ShopControl = shop;
        yesNo._Text_Title = Label("Title", yesNo.transform);
        yesNo._Text_Desc = Label("Description", yesNo.transform);
        Wire(Btn("Yes", yesNo.transform, out _), yesNo, "OnClicked_BtnYES");
        Wire(Btn("No", yesNo.transform, out _), yesNo, "OnClicked_BtnNO");
        Button gemShop = Btn("GemShopButton", hud, out _);
        Wire(gemShop, yesNo, "InitWithIndex", 0);
        // The gem shop button has two listeners. Typing "NoticeYorN InitWithIndex 0" or
        // "NoticeYorN Show" taps it, and both handlers run, InitWithIndex(0) first.
        Wire(gemShop, yesNo, "Show");

        ADControl ad = Make<ADControl>("ADControl", root);
        ad._GameManager = gm;
        Make<SocialControl>("SocialControl", root);
        // Added with no fields set. Their own Awake or Start code, if any, is the only setup they
        // get.
        Make<LocalNotificationManager>("LocalNotificationManager", root);

        PopUpView_LuckyCat luckyCat = Make<PopUpView_LuckyCat>("LuckyCat", popups, false);
        luckyCat._GameManager = gm;
        luckyCat._AdControl = ad;
        luckyCat._NoticeView = notice;
        luckyCat._Text_Title = Label("Title", luckyCat.transform);
        luckyCat._Text_Description = Label("Description", luckyCat.transform);
        luckyCat._Text_No = Label("No", luckyCat.transform);
        luckyCat._Text_Yes = Label("Yes", luckyCat.transform);
        luckyCat._Float_TextAnimDuration = 1;
        luckyCat._Arr_LuckyCatEventInfo = _LuckyCats;
        ad._PopUpView_LuckyCat = luckyCat;
        // The Yes and No listeners are wired on the Text labels themselves. Having no Button
        // component, they are tappable whenever the popup is shown.
        Wire(luckyCat._Text_No, luckyCat, "OnClicked_NoButton");
        Wire(luckyCat._Text_Yes, luckyCat, "OnClicked_YesButton");

        PopUpView_OffLineIncome offline = Make<PopUpView_OffLineIncome>("OfflineIncome", popups, false);
        offline._GameManager = gm;
        offline._AdControl = ad;
        offline._NoticeView = notice;
        offline._Text_Title = Label("Title", offline.transform);
        offline._Text_Description = Label("Description", offline.transform);
        offline._Text_No = Label("No", offline.transform);
        offline._Text_Yes = Label("Yes", offline.transform);
        ad._PopUpView_OffLineIncome = offline;
        Wire(offline._Text_No, offline, "OnClicked_NoButton");
        Wire(offline._Text_Yes, offline, "OnClicked_YesButton");
        // The offline popup is known to both ADControl and GameManager, the latter through the
        // field named _PupUpView_OffLine.
        gm._PupUpView_OffLine = offline;

        Clock clock = Make<Clock>("Clock", root);
        clock._GameManager = gm;
        // The offline-income button starts hidden and has no Button component. Its listener can be
        // reached only once a script activates it.
        clock._Btn_OfflineIncome = Pic("OfflineIncomeButton", hud, false).gameObject;
        Wire(clock._Btn_OfflineIncome.transform, clock, "OnClicked_OfflineIncome");
        clock._Double_OffLineTime_MAX = 7200;
        clock._Double_AdCoolTime = 300;
        gm._Clock = clock;

        FreeCoinBtn freeCoin = Make<FreeCoinBtn>("FreeCoinButton", hud);
        freeCoin._Clock = clock;
        freeCoin._Animator = freeCoin.gameObject.AddComponent<Animator>();
        // The FreeCoinBtn component itself is the wired object, so its own GameObject is the one
        // Click tests for being shown.
        Wire(freeCoin, gm, "OnClickedAddCoinButton");
        Wire(Btn("SettingButton", hud, out _), gm, "OnCLickedSettingButton");
        Wire(Btn("RotatingPlateButton", hud, out _), gm, "OnClickedRotatingPlateButton");

        CreditViewControl credit = Make<CreditViewControl>("CreditView", popups, false);
        Wire(Btn("Close", credit.transform, out _), credit, "ButtonAction_CloseView");
        gm._PopUpView = BuildPopUpView(popups, gm, ad, notice, yesNo, credit);

        TutorialView tutorial = Make<TutorialView>("Tutorial", popups, false);
        // Fixed English text on a label that no script field refers to.
        Label("Text", tutorial.transform, "Tap the ticket to scratch it!");
        Wire(Btn("Close", tutorial.transform, out _), tutorial, "OnClicked_Close");
        gm._TutorialView = tutorial;

        TaskControl task = Make<TaskControl>("TaskControl", root);
        task._GameManager = gm;
        task._Rtr_CoinPos = Pic("TaskCoin", hud).rectTransform;
        task._Int_MaxTaskNum = 4;
        task._Int_MinTime = 30;
        task._Int_MaxTime = 60;
        // Each chance set adds up to 1000: 400+300+200+100, and 300+250+150+100+100+50+50 below.
        task._Arr_ChanceSet_3 = new[] { 400, 300, 200, 100 };
        task._Arr_ChanceSet_7 = new[] { 300, 250, 150, 100, 100, 50, 50 };
        task._TaskView = BuildTaskView(hud, task, language);
        gm._TaskControl = task;
        // The cat that the scene shows, one for each event; meeting it counts the lucky-cat task.
        for (int i = 0; i < _LuckyCats.Length; i++)
        {
            // One cat button per lucky-cat event, all under the HUD.
            Button cat = Btn("Cat_" + i, hud, out _);
            Wire(cat, luckyCat, "InitLuckyCatEvent", i);
            // Each cat runs InitLuckyCatEvent(i) and then Count_Cat. Typing "TaskControl
            // Count_Cat" taps the first tappable cat, normally Cat_0, and so also starts event 0.
            Wire(cat, task, "Count_Cat");
        }

        GetItemView getItem = BuildGetItemView(popups, gm);
        GetFriendView getFriend = BuildGetFriendView(popups, gm);
        PopUpView_BuyItem buyItem = BuildBuyItem(popups, gm);
        // The scene number is passed on so that only scene 2 gets an item section.
        gm._TapView = BuildTapView(root, hud, gm, notice, getItem, getFriend, buyItem, scene);

        Image cover = Pic("Cover", popups, false);
        // An opaque black cover, built hidden and shared by the GameManager and the get-item view.
        cover.color = new Color(0, 0, 0, 1);
        gm._Image_Cover = cover;
        getItem._Image_Cover = cover;

        // The rotating plate and the achievement views are built last, after every field the
        // GameManager is given above.
        gm._RotatingPlateView = BuildRotatingPlate(popups);
        BuildAchievements(popups, hud, gm);
    }

    static SoundControl BuildSound(Transform root)
    {
        SoundControl sound = Make<SoundControl>("SoundControl", root);
        sound._BGM = Make("BGM", sound.transform);
        sound._SFX = Make("SFX", sound.transform);
        Transform bgm = sound._BGM.transform, sfx = sound._SFX.transform;
        sound._Ads_BGM = Sound("BGM_Normal", bgm, 120);
        sound._Ads_BGMFEVER = Sound("BGM_Fever", bgm, 60);
        // The fever BGM's object starts inactive while the normal BGM is played at once.
        sound._Ads_BGMFEVER.gameObject.SetActive(false);
        sound._Ads_BGM.Play();
        sound._Ads_Scratch = Sound("Scratch", sfx, 0.2f);
        sound._Arr_ScratchClip = new[] { Clip("Scratch_0", 0.2f), Clip("Scratch_1", 0.2f) };
        sound._Arr_CatScratchClip = new[] { Clip("CatScratch_0", 0.3f), Clip("CatScratch_1", 0.3f) };
        sound._Ads_FirstPrize = Sound("FirstPrize", sfx, 2);
        sound._Ads_CatSFX = Sound("Cat", sfx, 1);
        sound._Arr_CatSFXClip = new[] { Clip("Cat_0", 1), Clip("Cat_1", 1) };
        sound._Ads_Stamp = Sound("Stamp", sfx, 0.5f);
        sound._Ads_CoinGet = Sound("CoinGet", sfx, 5);
        sound._Ads_CoinAppear = Sound("CoinAppear", sfx, 0.3f);
        sound._Ads_Gem = Sound("Gem", sfx, 0.3f);
        sound._AudioClip_GemGet = Clip("GemGet", 0.3f);
        sound._AudioClip_GemAppear = Clip("GemAppear", 0.3f);
        sound._Ads_ButtonSFX = Sound("Button", sfx, 0.2f);
        sound._AudioClip_BtnOK = Clip("Button_OK", 0.2f);
        sound._AudioClip_BtnClassUp = Clip("Button_ClassUp", 0.5f);
        sound._AudioClip_BtnPurchase = Clip("Button_Purchase", 0.5f);
        sound._Ads_Success = Sound("Success", sfx, 1);
        sound._AudioClip_Success = Clip("Success", 1);
        sound._AudioClip_ChangeSpoon = Clip("ChangeSpoon", 1.5f);
        sound._Ads_Spin = Sound("Spin", sfx, 5);
        sound._Ads_Rabbit = Sound("Rabbit", sfx, 1);
        return sound;
    }

    static CoinAnimation BuildCoins(Transform root, GameManager gm, RectTransform moneyBag, RectTransform gemBag)
    {
        // The coin and container prefabs are root objects built inactive, so they aren't part of
        // the scene tree.
        GameObject coinPrefab = Make("Coin", null, false);
        Coin coin = coinPrefab.AddComponent<Coin>();
        coin._SpriteRenderer = coinPrefab.AddComponent<SpriteRenderer>();
        GameObject containerPrefab = Make("CoinContainer", null, false);
        containerPrefab.AddComponent<CoinContainer>();

        CoinAnimation coins = Make<CoinAnimation>("CoinAnimation", root);
        coins._GameManager = gm;
        coins._Rtr_MoneyBag = moneyBag;
        coins._Rtr_GemBag = gemBag;
        coins._Arr_CoinSprite = Arts("Coin/Coin_", 3);
        coins._Arr_GemSprite = Arts("Coin/Gem_", 3);
        // The field name _Double_WarthOfCoin is used as it stands.
        coins._Double_WarthOfCoin = 1;
        coins._CoinPrefab = coinPrefab;
        coins._CoinContainerPrefab = containerPrefab;
        coins._Float_Target_y = 2;
        coins._Float_StartVelocity = 0.3f;
        coins._Float_Gravity = 0.03f;
        coins._Float_MaxDelta = 0.1f;
        coins._Float_MinDelta = -0.1f;
        coins._Int_StayFrame = 20;
        coins._Int_MoneyBagFrame = 15;
        coins._Int_DefaultCoinCount = 30;
        coins._Int_DefaultContainerCount = 3;
        coins._Int_BounceCount = 2;
        coins._Int_MAXCoinCount = 20;
        coins._Float_BounceFactor = 0.5f;
        return coins;
    }

    static PopUpView BuildPopUpView(Transform popups, GameManager gm, ADControl ad, NoticeView notice, NoticeView_YorN yesNo, CreditViewControl credit)
    {
        PopUpView view = Make<PopUpView>("PopUpView", popups);
        view._GameManager = gm;
        view._ADControl = ad;
        view._NoticeView = notice;
        view._NoticeView_YorN = yesNo;
        // The settings panel starts hidden. Its labels and buttons become tappable only after it
        // is shown.
        view._Gobj_SettingView = Make("SettingView", view.transform, false);
        view._Text_BGM = Label("BGM", view._Gobj_SettingView.transform);
        view._Text_SFX = Label("SFX", view._Gobj_SettingView.transform);
        view._Text_Noti = Label("Notification", view._Gobj_SettingView.transform);
        Transform setting = view._Gobj_SettingView.transform;
        Wire(view._Text_BGM, view, "OnClicked_BGM");
        Wire(view._Text_SFX, view, "OnClicked_SFX");
        Wire(view._Text_Noti, view, "OnClicked_Noti");
        Wire(Btn("Reset", setting, out _), view, "OnClicked_Reset");
        Wire(Btn("Quit", setting, out _), view, "OnClicked_Quit");
        // The credit view is opened through GameObject.SetActive. Typing "CreditView SetActive 1"
        // converts "1" to true and matches this button.
        Wire(Btn("Credit", setting, out _), credit.gameObject, "SetActive", true);
        // Both Close buttons call CloseView. "PopUpView CloseView" taps whichever one is inside
        // the panel that is shown, trying the settings one first.
        Wire(Btn("Close", setting, out _), view, "CloseView");
        view._Gobj_FreeCoinView = Make("FreeCoinView", view.transform, false);
        view._Text_FreeCoin = Label("FreeCoin", view._Gobj_FreeCoinView.transform);
        Wire(Btn("WatchAd", view._Gobj_FreeCoinView.transform, out _), view, "OnClicked_WatchAd");
        Wire(Btn("Close", view._Gobj_FreeCoinView.transform, out _), view, "CloseView");
        return view;
    }

    static TaskView BuildTaskView(Transform hud, TaskControl task, LanguageControl language)
    {
        TaskView view = Make<TaskView>("TaskView", hud);
        view._TaskControl = task;
        view._LanguageControl = language;
        view._Text_Task = Label("Task", view.transform);
        view._Text_Count = Label("Count", view.transform);
        view._Text_Reward = Label("Reward", view.transform);
        view._Image_RewardIcon = Pic("RewardIcon", view.transform);
        view._Sprite_Gem = Art("UI/Gem");
        view._Sprite_Coin = Art("UI/Coin");
        // The reward button starts hidden and has no Button component, so it can be tapped once a
        // script activates it.
        view._Btn_Reward = Pic("RewardButton", view.transform, false).gameObject;
        Wire(view._Btn_Reward.transform, view, "OnClicked_Reward");
        return view;
    }

    static GetItemView BuildGetItemView(Transform popups, GameManager gm)
    {
        GetItemView view = Make<GetItemView>("GetItemView", popups, false);
        view._GameManager = gm;
        view._Image_Panel = view.gameObject.AddComponent<Image>();
        view._Image_Frame = Pic("Frame", view.transform);
        // Four item pictures, ItemImage_0 to ItemImage_3.
        view._Arr_ImageItem = Enumerable.Range(0, 4).Select(i => Pic("ItemImage_" + i, view.transform)).ToArray();
        view._Text_GetItem = Label("GetItem", view.transform);
        view._Int_GetItemFrame = 30;
        view._Int_TextFrameRate = 3;
        view._Int_TranslateFrame = 20;
        view._Int_ScaleFrame = 5;
        view._Float_ScaleFactor = 0.2f;
        view._Animator = view.gameObject.AddComponent<Animator>();
        return view;
    }

    static GetFriendView BuildGetFriendView(Transform popups, GameManager gm)
    {
        GetFriendView view = Make<GetFriendView>("GetFriendView", popups, false);
        view._GameManager = gm;
        view._Image_Frame = Pic("Frame", view.transform);
        view._Text_Get = Label("Get", view.transform);
        view._Image_Friend = Pic("Friend", view.transform);
        view._Image_OldFriend = Pic("OldFriend", view.transform);
        view._Image_Player = Pic("Player", view.transform);
        view._Int_TextFrameRate = 2;
        view._Animator = view.gameObject.AddComponent<Animator>();
        for (int i = 0; i < _Friends.Length; i++)
        {
            // Every friend index gets three events on its GetFriend_i clip: ShowFriendText,
            // HideFirend and CloseView, in that order.
            view._Animator.AddEvent("GetFriend_" + i, 0.5f, "ShowFriendText");
            view._Animator.AddEvent("GetFriend_" + i, 1f, "HideFirend");
            view._Animator.AddEvent("GetFriend_" + i, 2.5f, "CloseView");
        }
        return view;
    }

    static PopUpView_BuyItem BuildBuyItem(Transform popups, GameManager gm)
    {
        PopUpView_BuyItem view = Make<PopUpView_BuyItem>("BuyItemPopUp", popups, false);
        view._GameManager = gm;
        view._Text_Title = Label("Title", view.transform);
        view._Text_CostMoney = Label("CostMoney", view.transform);
        view._Text_CostCrystal = Label("CostGem", view.transform);
        view._Text_Discription = Label("Description", view.transform);
        view._Image_ItemIcon = Pic("ItemIcon", view.transform);
        view._Btn_BuyMoney = Btn("BuyMoney", view.transform, out _);
        view._Btn_BuyGem = Btn("BuyGem", view.transform, out _);
        Wire(view._Btn_BuyMoney, view, "OnClicked_BuyWithMoney");
        Wire(view._Btn_BuyGem, view, "OnClicked_BuyWithCrystal");
        Wire(Btn("Close", view.transform, out _), view, "OnClicked_CloseButton");
        view._Arr_StatsSprite = Arts("UI/Stat_", 5);
        view._Arr_StatsColor = new[] { new Color(0.3f, 0.5f, 1), new Color(0.3f, 1, 0.3f), new Color(1, 0.6f, 0.8f), new Color(1, 0.8f, 0.2f), new Color(1, 0.3f, 0.3f) };
        // Five stat panels start hidden. Each holds an Icon picture and a Text label, in the same
        // order as the five sprites and colors.
        view._Arr_StatsPanel = Enumerable.Range(0, 5).Select(i => Make("Stat_" + i, view.transform, false)).ToArray();
        view._Arr_StatsImage = view._Arr_StatsPanel.Select(p => Pic("Icon", p.transform)).ToArray();
        view._Arr_StatsText = view._Arr_StatsPanel.Select(p => Label("Text", p.transform)).ToArray();
        view._Float_TextAnimDuration = 1;
        return view;
    }

    static TapView BuildTapView(Transform root, Transform hud, GameManager gm, NoticeView notice, GetItemView getItem, GetFriendView getFriend, PopUpView_BuyItem buyItem, int scene)
    {
        TapView view = Make<TapView>("TapView", root, false);
        view._GameManager = gm;
        view._NoticeView = notice;
        view._Arr_TapButton = new GameObject[5];
        view._Arr_Alert = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            view._Arr_TapButton[i] = Pic("TabButton_" + i, hud).gameObject;
            // Tab buttons sit under the HUD at x = -8, -4, 0, 4 and 8, along y = -9. They stay
            // tappable while the TapView itself is hidden.
            view._Arr_TapButton[i].transform.position = new Vector3(-8 + i * 4, -9, 0);
            view._Arr_Alert[i] = Pic("Alert", view._Arr_TapButton[i].transform, false).gameObject;
            // Each tab button calls OnClicked_TapButton with its own index. Typing "TapView
            // OnClicked_TapButton 3" therefore opens tab 3.
            Wire(view._Arr_TapButton[i].transform, view, "OnClicked_TapButton", i);
        }
        // This Close button lives under the TapView, which starts inactive, so it is tappable only
        // while the view is open.
        Wire(Btn("Close", view.transform, out _), view, "OnClicked_Close");
        var taps = new Tap[5];
        for (int i = 0; i < 5; i++)
        {
            taps[i] = Make<Tap>("Tab_" + i, view.transform);
        }
        view._Arr_Tap = taps;

        taps[0]._Arr_Cell = Enumerable.Range(0, gm._Arr_LotteryInfo.Length).Select(i => (Cell)LotteryCell(taps[0], gm, i)).ToArray();
        taps[1]._Arr_Cell = Enumerable.Range(0, _PartTimes.Length).Select(i => (Cell)PartTimeCell(taps[1], gm, i)).ToArray();
        taps[2]._Arr_Cell = Enumerable.Range(0, 4).Select(i => (Cell)FriendCell(taps[2], gm, getFriend, i)).ToArray();
        // Item 0 gets no cell. For n items the cells are Item_1 through Item_n-1.
        taps[3]._Arr_Cell = Enumerable.Range(1, _Items.Length - 1).Select(i => (Cell)ItemCell(taps[3], gm, getItem, buyItem, i)).ToArray();
        // Four space cells with targets 0 to 3, each needing the item listed at its position: 0,
        // 46, 57 and 65.
        taps[4]._Arr_Cell = new[] { 0, 46, 57, 65 }.Select((item, i) => (Cell)SpaceCell(taps[4], gm, i, item)).ToArray();
        if (scene == 2)
        {
            taps[3]._ItemSection = BuildItemSection(taps[3].transform, gm);
        }
        return view;
    }

    static Cell_Lottery LotteryCell(Tap tap, GameManager gm, int index)
    {
        Cell_Lottery cell = Make<Cell_Lottery>("Lottery_" + index, tap.transform);
        cell._Tap = tap;
        cell._GamaManager = gm;
        cell._Text_Level = Label("Level", cell.transform);
        cell._Text_Name = Label("Name", cell.transform);
        cell._Text_Cost = Label("Cost", cell.transform);
        cell._Text_1stPrize = Label("FirstPrize", cell.transform);
        cell._Text_MPSInc = Label("Increase", cell.transform);
        cell._Btn_Upgrade = Btn("Upgrade", cell.transform, out _);
        Wire(cell._Btn_Upgrade, cell, "OnClickedUpgrade");
        cell._Image_Frame = Pic("Frame", cell.transform);
        cell._Image_Icon = Pic("Icon", cell.transform);
        // The lottery cover is built shown. Until the cell script hides it, Covered blocks the
        // cell's Upgrade button.
        cell._Gmobj_Cover = Pic("Cover", cell.transform).gameObject;
        cell._Arr_FrameSprite = Arts("Lottery/Frame_", 4);
        return cell;
    }

    static Cell_PartTime PartTimeCell(Tap tap, GameManager gm, int index)
    {
        Cell_PartTime cell = Make<Cell_PartTime>("PartTime_" + index, tap.transform);
        cell._Tap = tap;
        cell._GameManger = gm;
        cell._Btn_Reward = Btn("Reward", cell.transform, out _);
        cell._Btn_Upgrade = Btn("Upgrade", cell.transform, out _);
        cell._Btn_ImdComp = Btn("FinishNow", cell.transform, out _);
        Wire(cell._Btn_Reward, cell, "OnClickedRewardButton");
        Wire(cell._Btn_Upgrade, cell, "OnClickedUpgrade");
        Wire(cell._Btn_ImdComp, cell, "OnClickedImdCompButton");
        cell._Rtr_ProgressBar = Pic("Progress", cell.transform).rectTransform;
        cell._Text_Level = Label("Level", cell.transform);
        cell._Text_RemainTime = Label("RemainTime", cell.transform);
        cell._Text_Name = Label("Name", cell.transform);
        cell._Text_Reward = Label("Reward", cell.transform);
        cell._Text_Cost = Label("Cost", cell._Btn_Upgrade.transform);
        cell._Text_GemCost = Label("GemCost", cell._Btn_ImdComp.transform);
        cell._Text_DecTime = Label("DecTime", cell.transform);
        cell._Image_Frame = Pic("Frame", cell.transform);
        cell._Image_Icon = Pic("Icon", cell.transform);
        // This picture is also named Cover, so the same blocking rule applies to all three
        // part-time buttons.
        cell._Image_Cover = Pic("Cover", cell.transform);
        cell._Arr_FrameSprite = Arts("PartTime/Frame_", 8);
        return cell;
    }

    static Cell_Friend FriendCell(Tap tap, GameManager gm, GetFriendView getFriend, int line)
    {
        Cell_Friend cell = Make<Cell_Friend>("Helper_" + line, tap.transform);
        cell._Tap = tap;
        cell._GameManager = gm;
        cell._GetFriendView = getFriend;
        // Cell line n gets the friends whose _Int_Type equals n, ordered by _Int_Class.
        cell._Arr_FriendInfo = _Friends.Where(f => f._Int_Type == line).OrderBy(f => f._Int_Class).ToArray();
        // The out argument fills the cell's matching image field directly.
        cell._Btn_Buy = Btn("Buy", cell.transform, out cell._Image_BtnBuy);
        cell._Btn_Upgrade = Btn("Upgrade", cell.transform, out cell._Image_BtnUpgrade);
        cell._Btn_ClassUp = Btn("ClassUp", cell.transform, out cell._Image_BtnClassUp);
        Wire(cell._Btn_Buy, cell, "OnClicked_Upgrade");
        // Buy and Upgrade both call OnClicked_Upgrade. A typed "Helper_0 OnClicked_Upgrade" taps
        // Buy when it can be tapped, otherwise Upgrade.
        Wire(cell._Btn_Upgrade, cell, "OnClicked_Upgrade");
        Wire(cell._Btn_ClassUp, cell, "OnClicked_ClassUp");
        cell._Text_Cost = Label("Cost", cell.transform);
        cell._Text_Name = Label("Name", cell.transform);
        cell._Text_Income = Label("Income", cell.transform);
        cell._Text_Level = Label("Level", cell.transform);
        cell._Text_IncMPS = Label("Increase", cell.transform);
        cell._Imgae_BG = Pic("Back", cell.transform);
        cell._image_Icon = Pic("Icon", cell.transform);
        cell._Arr_StarImage = Enumerable.Range(0, 3).Select(i => Pic("Star_" + i, cell.transform)).ToArray();
        cell._Sprite_StartOff = Art("UI/StarOff");
        cell._Sprite_StartON = Art("UI/StarOn");
        cell._Sprite_Back = Art("UI/CellBack");
        cell._Sprite_BackLocked = Art("UI/CellBackLocked");
        return cell;
    }

    static Cell_Item ItemCell(Tap tap, GameManager gm, GetItemView getItem, PopUpView_BuyItem buyItem, int itemIndex)
    {
        Cell_Item cell = Make<Cell_Item>("Item_" + itemIndex, tap.transform);
        cell._GameManager = gm;
        cell._GetItemView = getItem;
        cell._PopUpView = buyItem;
        cell._Text_Name = Label("Name", cell.transform);
        cell._Btn_Buy = Btn("Buy", cell.transform, out _);
        Wire(cell._Btn_Buy, cell, "OnClicked_BuyButton");
        cell._Text_Cost = Label("Cost", cell.transform);
        cell._Text_Requirement = Label("Requirement", cell.transform);
        cell._Image_BG = Pic("Back", cell.transform);
        cell._Image_IconBack = Pic("IconBack", cell.transform);
        cell._Image_Item = Pic("Icon", cell.transform);
        // Built shown, so the Buy button stays blocked until the cell hides its cover.
        cell._Gobj_Cover = Pic("Cover", cell.transform).gameObject;
        cell._Arr_BGSprite = Arts("UI/ItemBack_", 3);
        cell._Arr_IconBackSprite = Arts("UI/IconBack_", 8);
        return cell;
    }

    static Cell_Space SpaceCell(Tap tap, GameManager gm, int target, int requireItem)
    {
        Cell_Space cell = Make<Cell_Space>("Area_" + target, tap.transform);
        cell._GameManager = gm;
        cell._Btn_Move = Btn("Move", cell.transform, out _);
        Wire(cell._Btn_Move, cell, "OnClicked_BtnMove");
        cell._Gobj_Lock = Pic("Lock", cell.transform).gameObject;
        // The space cell has both a lock and a cover, and only the cover blocks the Move button.
        cell._Gobj_Cover = Pic("Cover", cell.transform).gameObject;
        cell._Int_TargetScenNum = target;
        cell._Int_RequireItemIndex = requireItem;
        return cell;
    }

    static ItemSection BuildItemSection(Transform parent, GameManager gm)
    {
        ItemSection section = Make<ItemSection>("MoonSection", parent);
        section._Rtr = (RectTransform)section.transform;
        section._GameManager = gm;
        section._Image_LotteryMax = Pic("LotteryMax", section.transform);
        section._Image_FriendMax = Pic("FriendMax", section.transform);
        section._Image_ItemMax = Pic("ItemMax", section.transform);
        section._Arr_LotterySprite = Arts("Moon/Lottery_", 2);
        section._Arr_FriendSprite = Arts("Moon/Friend_", 2);
        section._Arr_ItemSprite = Arts("Moon/Item_", 2);
        return section;
    }

    static GameObject BuildRotatingPlate(Transform popups)
    {
        GameObject view = Make("RotatingPlate", popups, false);
        for (int i = 0; i < 8; i++)
        {
            GameObject slot = Make(i.ToString(), view.transform);
            // All eight slots are on layer 8, the only layer in the stopper's mask.
            slot.layer = 8;
            double angle = i * Math.PI / 4;
            // Slots sit on a circle of radius 100, 45 degrees apart, with x from sine and y from
            // cosine. Slot 0 is at (0, 100), level with the stopper, and slot 2 is at (100, 0).
            slot.transform.position = new Vector3((float)(Math.Sin(angle) * 100), (float)(Math.Cos(angle) * 100), 0);
            slot.AddComponent<Collider2D>();
        }
        Stopper stopper = Make<Stopper>("Stopper", view.transform);
        stopper.transform.position = new Vector3(0, 100, 0);
        // 1 << 8 is 256, a mask that selects layer 8 only.
        stopper.layerMask = 1 << 8;
        return view;
    }

    static void BuildAchievements(Transform popups, Transform hud, GameManager gm)
    {
        GameObject view = Make("AchieveView", popups, false);
        view.AddComponent<AchieveControl>();
        Tap tap = view.AddComponent<Tap>();
        Button open = Btn("AchieveButton", hud, out _);
        // Opening runs SetActive(true) on the view and then InitCell on its Tap, in that order.
        // "AchieveView SetActive 1" matches this button, while the Close wire has false.
        Wire(open, view, "SetActive", true);
        Wire(open, tap, "InitCell");
        Wire(Btn("Close", view.transform, out _), view, "SetActive", false);
        // 45 cells, named Achieve_1 to Achieve_45.
        tap._Arr_Cell = Enumerable.Range(0, 45).Select(i =>
        {
            Cell_Achieve cell = Make<Cell_Achieve>("Achieve_" + (i + 1), view.transform);
            cell._GameManager = gm;
            // Each name comes from the English column for ITEM_1 to ITEM_45, so a missing key
            // stops the build with an exception.
            cell._Text_Name = Label("Name", cell.transform, English("ITEM_" + (i + 1)));
            cell._Btn_Reward = Btn("Reward", cell.transform, out _);
            Wire(cell._Btn_Reward, cell, "OnClicked_RewardButton");
            cell._Text_Requirement = Label("Requirement", cell.transform, "Locked");
            cell._Image_BG = Pic("Back", cell.transform);
            cell._Image_IconBack = Pic("IconBack", cell.transform);
            cell._Image_Icon = Pic("Icon", cell.transform);
            cell._Gobj_Cover = Pic("Cover", cell.transform).gameObject;
            cell._Arr_BGSprite = Arts("UI/ItemBack_", 3);
            cell._Arr_IconBackSprite = Arts("UI/IconBack_", 8);
            return (Cell)cell;
        }).ToArray();
    }
}
