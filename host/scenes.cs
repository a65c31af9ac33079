/*
 * Builds in code the objects of the three scenes and every prefab their scripts point at. install
 * registers the three builders by scene name and seeds the store's prices. Each builder assembles
 * objects with make, wraps prefabs in asset, and fills script fields in object initializers before
 * handing the script to make, so a field and the object's part are the same instance. Lookups
 * elsewhere depend on what is set here: tags such as player, canvas, weaponmanager and
 * enemyspawner, audio clip names, and the order of children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using System.Collections.Generic;

/// <summary>
/// Does the Unity editor's part: builds the three scenes and the prefabs that the scripts' fields
/// name, with their tags, components and field values, blank art and named audio clips.
/// </summary>
public static class scenes
{
    /// <summary>
    /// Must run before the first scene load, as Main does, because the scene entries and prices are
    /// set only here.
    /// </summary>
    public static void install()
    {
        // The builder methods themselves are stored, not built objects.
        PlayerLoop.scenes["titlescreen"] = titlescreen;
        PlayerLoop.scenes["gamescene"] = gamescene;
        PlayerLoop.scenes["summary"] = summary;
        // The store's own catalogue of product prices.
        Store.prices["removeads"] = "$1.99";
        // The product keys come from unlockmanager's own constants.
        Store.prices[unlockmanager.fiveHearts] = "$0.99";
        Store.prices[unlockmanager.secondContinue] = "$0.99";
    }

    // Makes an object with a name, tag, components and children.
    public static GameObject make(string name, string tag, params object[] parts)
    {
        var go = new GameObject(name);
        // A null tag leaves the tag unset here.
        if (tag != null)
        {
            go.tag = tag;
        }
        // Transform parts, RectTransform included, are added in a first pass so they come before
        // every other component wherever they sit in the argument list.
        foreach (object part in parts)
        {
            if (part is Transform)
            {
                go.AddComponent((Component)part);
            }
        }
        // Second pass, in argument order: GameObject parts become children and other parts become
        // components. A part that is neither fails the cast.
        foreach (object part in parts)
        {
            // SetParent with false keeps the child's local position, so offsets set by at stay
            // relative to this object.
            if (part is GameObject)
            {
                ((GameObject)part).transform.SetParent(go.transform, false);
            }
            else if (!(part is Transform))
            {
                go.AddComponent((Component)part);
            }
        }
        return go;
    }

    static GameObject at(GameObject go, float x, float y, float z = 0)
    {
        // Sets the local position, not the world one, and returns the same object so calls nest
        // inside initializers.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject asset(GameObject go)
    {
        // Callers keep whatever MakePrefab returns, and script fields hold that.
        return PlayerLoop.MakePrefab(go);
    }

    static AudioSource audio(string clip)
    {
        // The clip carries only a name. Scripts tell their sources apart by clip.name, as
        // hecticbosspiece does with explode.
        return new AudioSource { clip = new AudioClip { name = clip } };
    }

    static BoxCollider2D trigger(float width, float height)
    {
        // Size is width then height in world units.
        return new BoxCollider2D { isTrigger = true, size = new Vector2(width, height) };
    }

    static GameObject sprite()
    {
        // Used as the only child of boss pieces and of most enemies.
        return make("sprite", null, new SpriteRenderer(), new Animator());
    }

    static GameObject explosion()
    {
        // Each call builds a separate explosion prefab, so no two fields share one.
        return asset(make("explosion", null, new ParticleSystem(), new Renderer(), new dieAfter1second { seconds = 1 }));
    }

    static GameObject label(string name, string text)
    {
        return make(name, null, new RectTransform(), new Text { text = text });
    }

    static GameObject image(string name)
    {
        return make(name, null, new RectTransform(), new Image());
    }

    // A button whose click calls the named method of target, as set in the inspector.
    static GameObject button(string name, string text, Object target, string method)
    {
        var b = new Button();
        // The yes, end and pause prefabs pass null here and get no listener at build time.
        if (method != null)
        {
            b.onClick.AddPersistentListener(target, method);
        }
        // The child label has the button's name too, but find requires a Button component, so
        // pressing by name reaches this object and not the label.
        return make(name, null, new RectTransform(), new Image(), b, label(name, text));
    }

    static GameObject camera(params object[] parts)
    {
        var all = new List<object> { new Camera() };
        all.AddRange(parts);
        // Camera comes first, then the extras, on an object tagged MainCamera at z -10.
        return at(make("MainCamera", "MainCamera", all.ToArray()), 0, 0, -10);
    }

    static void titlescreen()
    {
        camera();
        AudioSource music = audio("menu");
        // The same AudioSource is both the menuMusic field and a component of the prefab. The
        // unlockmanager tag is what helpership searches for.
        GameObject unlocks = asset(make("unlockmanager", "unlockmanager", new unlockmanager { menuMusic = music }, music,
            new adController(), new GameCenterContoller(), new inappcontroller()));
        // The titles and taptobegin go straight into the scene. Only the loading label and the
        // unlock manager are prefabs.
        var tap = new taptobegin
        {
            title1 = at(make("title1", null, new SpriteRenderer()), 0, 3),
            title2 = at(make("title2", null, new SpriteRenderer()), 0, 2),
            title3 = at(make("title3", null, new SpriteRenderer()), 0, 1),
            loadingPrefab = asset(label("loading", "LOADING")),
            unlockPrefab = unlocks,
        };
        at(make("taptobegin", null, tap, new Text { text = "TAP TO BEGIN" }), 0, -2);
    }

    static GameObject weapon(string name, MonoBehaviour script)
    {
        // Every weapon prefab pairs standardWeaponBehaviour with one specific script. hecticboss
        // sets bulletFrequency on the specific one and deactivates through the shared one.
        return asset(make(name, null, new standardWeaponBehaviour(), script, audio("shoot")));
    }

    static GameObject bullet(string name, params Component[] own)
    {
        // Shared parts come first and own parts are appended, so every bullet has the bullet tag
        // and a 0.2 by 0.2 trigger.
        var parts = new List<object> { new bulletbehaviour(), new Rigidbody2D(), trigger(0.2f, 0.2f), new SpriteRenderer() };
        parts.AddRange(own);
        return asset(make(name, "bullet", parts.ToArray()));
    }

    static GameObject enemyPrefab(string name, params object[] own)
    {
        // Unlike bullets, enemies get a non-trigger 0.8 by 0.8 collider.
        var parts = new List<object> { new enemy { explosionObject = explosion() }, new Rigidbody2D(),
            new BoxCollider2D { size = new Vector2(0.8f, 0.8f) }, audio("explode"), audio("hit") };
        parts.AddRange(own);
        return asset(make(name, "enemy", parts.ToArray()));
    }

    static GameObject piece(Component script, Collider2D collider, float x, float y)
    {
        // Whichever collider is passed is resized to 0.6 by 0.6 here.
        collider.size = new Vector2(0.6f, 0.6f);
        // The sprite is the piece's first and only child, which hecticbosspiece reads with
        // GetChild(0). Its explode and hit sounds are found by clip name, not by order.
        return at(make("piece", "bosspiece", script, new Rigidbody2D(), collider, audio("explode"), audio("hit"), sprite()), x, y);
    }

    static GameObject bossDestroyed()
    {
        // Each boss gets its own bossdestroyed prefab with its own PERFECT label prefab.
        return asset(make("bossdestroyed", null, new bossdestroyed { prefabPerfection = asset(label("perfect", "PERFECT")) }));
    }

    static GameObject skullBoss()
    {
        var boss = new skullboss { prefabBossExplosion = explosion(), prefabBossDestroyed = bossDestroyed(),
            lefteye = at(make("lefteye", null), -0.5f, 0.3f), righteye = at(make("righteye", null), 0.5f, 0.3f) };
        var pieces = new List<bosspiece>();
        // The eyes go in first, so they become the skull top's earliest children.
        var top = new List<object> { boss.lefteye, boss.righteye };
        var jaw = new List<object>();
        // gridx runs from 1 to 9 with x = 0.6 * (gridx - 5), from -2.4 to 2.4. The five odd values
        // go to the top at y 0.6 and the four even ones to the jaw at y -0.6.
        for (int gridx = 1; gridx < 10; gridx++)
        {
            var part = new bosspiece { gridx = gridx, prefabExplosion = explosion() };
            pieces.Add(part);
            (gridx % 2 == 0 ? jaw : top).Add(piece(part, new PolygonCollider2D(), 0.6f * (gridx - 5), gridx % 2 == 0 ? -0.6f : 0.6f));
        }
        boss.skullTop = make("skulltop", null, top.ToArray());
        boss.skullJaw = make("skulljaw", null, jaw.ToArray());
        GameObject root = make("skullboss", null, boss, new Animator(), boss.skullTop, boss.skullJaw);
        // Pieces exist before the root, so bossObject is filled in afterwards; the other two
        // bosses do the same.
        pieces.ForEach(p => p.bossObject = root);
        return asset(root);
    }

    static GameObject spiderBoss()
    {
        var boss = new spiderboss { prefabBossExplosion = explosion(), prefabBossDestroyed = bossDestroyed(),
            topEye = at(make("topeye", null), 0.6f, 0.3f), bottomEye = at(make("bottomeye", null), 0.6f, -0.3f),
            arseTopWeapon = at(make("reartop", null), -0.8f, 0.3f), arseBottomWeapon = at(make("rearbottom", null), -0.8f, -0.3f) };
        var pieces = new List<spiderbosspiece>();
        var legs = new List<GameObject>();
        // Nine groups of two pieces: legs 0 to 3 sit at y 0.8, legs 4 to 7 at y -0.8, and group 8,
        // the body, at y 0. With x = 0.4 * (leg % 4) - 0.6, legs 0 and 4 and the body share x
        // -0.6, and legs 3 and 7 sit at 0.6.
        for (int leg = 0; leg < 9; leg++)
        {
            var parts = new List<object>();
            for (int i = 0; i < 2; i++)
            {
                // The second piece of each group, at local x 0.6, is the web shooter.
                var part = new spiderbosspiece { prefabExplosion = explosion(), webShooter = i == 1 };
                pieces.Add(part);
                parts.Add(piece(part, new BoxCollider2D(), 0.6f * i, 0));
            }
            legs.Add(at(make(leg == 8 ? "body" : "leg", null, parts.ToArray()), 0.4f * (leg % 4) - 0.6f, leg < 4 ? 0.8f : leg < 8 ? -0.8f : 0));
        }
        // Leg fields are filled by list index, so the loop's placement order fixes which object is
        // which leg.
        boss.topFrontLeg = legs[0];
        boss.topFrontMiddleLeg = legs[1];
        boss.topBackMiddleLeg = legs[2];
        boss.topBackLeg = legs[3];
        boss.bottomFrontLeg = legs[4];
        boss.bottomFrontMiddleLeg = legs[5];
        boss.bottomBackMiddleLeg = legs[6];
        boss.bottomBackLeg = legs[7];
        boss.body = legs[8];
        var all = new List<object> { boss, new Animator(), boss.topEye, boss.bottomEye, boss.arseTopWeapon, boss.arseBottomWeapon };
        all.AddRange(legs);
        GameObject root = make("spiderboss", null, all.ToArray());
        pieces.ForEach(p => p.bossObject = root);
        return asset(root);
    }

    static GameObject hecticBoss()
    {
        var boss = new hecticboss { prefabBossExplosion = explosion(), prefabBossDestroyed = bossDestroyed(),
            topEye = at(make("topeye", null), 0.6f, 0.6f), bottomEye = at(make("bottomeye", null), 0.6f, -0.6f) };
        var all = new List<object> { boss, boss.topEye, boss.bottomEye };
        var pieces = new List<hecticbosspiece>();
        // Eight pieces in two rows of four: x = 0.6 * (i % 4) - 0.9 gives -0.9, -0.3, 0.3 and 0.9,
        // with y 0.3 for i below 4 and -0.3 after.
        for (int i = 0; i < 8; i++)
        {
            var part = new hecticbosspiece { prefabExplosion = explosion() };
            pieces.Add(part);
            all.Add(piece(part, new BoxCollider2D(), 0.6f * (i % 4) - 0.9f, i < 4 ? 0.3f : -0.3f));
        }
        GameObject root = make("hecticboss", null, all.ToArray());
        pieces.ForEach(p => p.bossObject = root);
        return asset(root);
    }

    static GameObject pickup(string name, MonoBehaviour script)
    {
        return asset(make(name, null, script, new Rigidbody2D(), trigger(0.6f, 0.6f), new SpriteRenderer()));
    }

    static GameObject pauseInterface()
    {
        var menu = new pausedInterface();
        var slider = new Slider();
        // The menu is created first so the slider and every button can use it as their listener
        // target.
        slider.onValueChanged.AddPersistentListener(menu, "sliderValueChanged");
        menu.musicButton = button("music", "MUSIC ON", menu, "musicButtonPushed");
        menu.continueButton = button("continue", "CONTINUE", menu, "continueButtonPushed");
        menu.quitButton = button("quit", "QUIT", menu, "quitButtonPushed");
        menu.resetSliderButton = button("reset", "RESET", menu, "resetSliderButtonPushed");
        menu.touchSlider = make("touch", null, new RectTransform(), slider);
        return asset(make("pausemenu", null, new RectTransform(), new Canvas(), new CanvasGroup(), menu,
            menu.musicButton, menu.continueButton, menu.quitButton, menu.resetSliderButton, menu.touchSlider));
    }

    static void gamescene()
    {
        // moveCamera goes on the camera because hecticboss and helpership shake it through
        // Camera.main.GetComponent<moveCamera>.
        camera(new moveCamera(), audio("shadows"), audio("bosssong"));
        make("stars", null, new ParticleSystem(), new Renderer(), new stars());
        make("EventSystem", "eventsystem", new EventSystem());
        // hecticboss finds uicontroller for its health bar through the canvas tag.
        GameObject canvas = make("Canvas", "canvas", new RectTransform(), new Canvas(), new uicontroller
        {
            pauseInterfacePrefab = pauseInterface(),
            heartPrefab = asset(make("heart", "heart", new RectTransform(), new Image())),
            scoreLabelPrefab = asset(label("score", "")),
            bossHealthBarPrefab = asset(image("bosshealth")),
            comboBarPrefab = asset(image("combobar")),
            comboLabelPrefab = asset(label("combo", "")),
            specialLabelPrefab = asset(label("special", "")),
            continueTextPrefab = asset(label("continuetext", "CONTINUE?")),
            continueButtonPrefab = asset(button("yes", "YES", null, null)),
            startButtonPrefab = asset(button("end", "NO", null, null)),
            specialImagePrefab = asset(image("specialimage")),
            pauseButtonPrefab = asset(button("pause", "II", null, null)),
            dragTutorial = asset(make("dragtutorial", null, new SpriteRenderer())),
            tapTutorial = asset(make("taptutorial", null, new SpriteRenderer(), make("tapspecial", null, new SpriteRenderer()))),
            madeComboTextPrefab = asset(label("combobanner", "")),
        });

        // One object tagged weaponmanager holds both poolers; hecticboss and helpership find
        // weaponpooler through that tag.
        make("weapons", "weaponmanager", new weaponpooler
        {
            prefabStandardWeapon = weapon("standardweapon", new standardbulletweapon()),
            prefabRapidFireWeapon = weapon("rapidfireweapon", new rapidfireweapon()),
            prefabthreeShotFireWeapon = weapon("threeshotweapon", new threeshotweapon()),
            prefabtwoShotFireWeapon = weapon("twoshotweapon", new twoshotweapon()),
            prefabbigBulletSpray = weapon("bigbulletspray", new bigbulletSpray()),
            prefabmissleWeapon = weapon("missileweapon", new homingmissleweapon()),
            prefabClusterWeapon = weapon("clusterweapon", new clusterbombweapon()),
            prefabZigZagWeapon = weapon("zigzagweapon", new zigzagbulletweapon()),
            prefabStarShooterWeapon = weapon("starshooterweapon", new starshooterweapon()),
            prefabBarrageWeapon = weapon("barrageweapon", new barrageweapon()),
            prefabBombSprawWeapon = weapon("bombspray", new bombSpray()),
        }, new bulletpooler
        {
            prefabStandardBullet = bullet("bullet"),
            prefabBigBullet = bullet("bigbullet"),
            prefabMissle = bullet("missile", new homingmissle { explosionObject = explosion() }),
            prefabCluster = bullet("cluster", new clusterbullet { explosionObject = explosion() }),
            prefabClusterExplosive = bullet("clusterexplosive", new custerexplosive { explosionObject = explosion() }),
            prefabZigZagBullet = bullet("zigzag", new zigzagbullet()),
            prefabStarShooterBullet = bullet("starshooter", new starshooterbullet { explosionObject = explosion() }, audio("shoot")),
            prefabBarragMissle = bullet("barragemissile", new normalmissle { explosionObject = explosion() }),
        });

        // The spawner lives in the scene, not as a prefab, and the ship's powerUpSpawner field
        // points at it.
        GameObject powerups = make("powerups", null, new powerupspawner
        {
            standardPowerupPrefab = pickup("weaponpickup", new weaponPowerup()),
            superPowerupPrefab = pickup("superpickup", new superpowerup()),
            healthPowerupPrefab = pickup("heartpickup", new heartpowerup()),
            specialPowerupPrefab = pickup("specialpickup", new specialpowerup()),
        });

        // Built first so the same object is both the ship's spriteObject and its child.
        GameObject shipSprite = make("shipsprite", null, new SpriteRenderer(), new Animator());
        // Tagged player and placed at x -6; hecticboss and its pieces find the ship by that tag.
        at(make("ship", "player", new playershipbehaviour
        {
            prefabDied = asset(make("died", "diedlabel", new Text { text = "YOU DIED" })),
            explosionObject = explosion(),
            spriteObject = shipSprite,
            shieldPrefab = asset(make("shield", null, new shield(), new Animator(), trigger(2, 2),
                make("ring1", null, new SpriteRenderer()), make("ring2", null, new SpriteRenderer()))),
            bulletChangerPrefab = asset(make("reversal", null, new bulletchanger(), new SpriteRenderer(), trigger(1, 12))),
            bombPrefab = asset(make("bomb", null, new bombspecial { implosion = explosion(), explosion = explosion() },
                new Rigidbody2D(), new SpriteRenderer())),
            helperPrefab = asset(make("helper", "helpership", new helpership { explosionObject = explosion() },
                new Rigidbody2D(), trigger(0.6f, 0.4f), make("helpersprite", null, new SpriteRenderer()))),
            timeStopPrefab = asset(make("timestop", null, new timestopspecial(), new SpriteRenderer(),
                make("particles", null, new ParticleSystem()))),
            deflectorPrefab = asset(make("deflector", null, new deflector(), new Rigidbody2D(), new SpriteRenderer(), trigger(0.6f, 3))),
            powerUpSpawner = powerups,
            canvasObject = canvas,
        }, new Rigidbody2D(), trigger(1, 0.6f), audio("explode"), audio("playerhurt"), audio("powerup"), shipSprite), -6, 0);

        // As with the ship sprite, these are made first so the skull enemy's fields and its
        // children are the same objects.
        GameObject skullTop = make("skulltop", null, new SpriteRenderer(), new Animator());
        GameObject skullBottom = make("skullbottom", null, new SpriteRenderer());
        // Tagged enemyspawner; hecticboss reads spawnLevel from it to choose hard mode.
        make("spawner", "enemyspawner", new enemySpawner
        {
            normalEnemyPrefab = enemyPrefab("enemy", new standardenemybehavour(), sprite()),
            skullEnemyPrefab = enemyPrefab("skullenemy", new skullenemy { skulltop = skullTop, skullbottom = skullBottom }, skullTop, skullBottom),
            tieFighterPrefab = enemyPrefab("tiefighter", new tiefigherenemy(), sprite()),
            bracketPrefab = enemyPrefab("bracket", new bracketenemy(), sprite()),
            sprayShipPrefab = enemyPrefab("sprayship", new sprayenemy(), sprite()),
            skullBossPrefab = skullBoss(),
            spiderBossPrefab = spiderBoss(),
            hecticBossPrefab = hecticBoss(),
            normalNebulaPrefab = asset(make("nebula", null, new nebula(), new SpriteRenderer())),
            greenNebulaPrefab = asset(make("greennebula", null, new nebula(), new SpriteRenderer())),
            blueNebulaPrefab = asset(make("bluenebula", null, new nebula(), new SpriteRenderer())),
            redNebulaPrefab = asset(make("rednebula", null, new nebula(), new SpriteRenderer())),
        });
    }

    static GameObject loadingOverlay()
    {
        // The label and CanvasGroup are built first so the loadingui fields and the overlay's
        // parts are the same instances.
        var loading = new loadingui { loadingText = label("loadingtext", ""), groupControl = new CanvasGroup() };
        // Each caller gets its own overlay prefab, so the unlocks and remove-ads views do not
        // share one.
        return asset(make("loadingoverlay", null, new RectTransform(), loading.groupControl, loading, loading.loadingText));
    }

    static GameObject unlocksView()
    {
        var item = new unlockItemPanel
        {
            titleTextGameObject = label("title", ""),
            descriptionTextGameObject = label("description", ""),
            unlockImageObject = image("icon"),
            lockText = label("lock", ""),
            newTextObject = label("new", "NEW"),
        };
        // The buy button needs the item as its click target, so it is made after the item and
        // stored back into it.
        item.unlockButton = button("buy", "", item, "buyButtonPushed");
        var view = new unlockprogressinterface
        {
            prefabUnlockItem = asset(make("unlockitem", null, new RectTransform(), item, item.titleTextGameObject,
                item.descriptionTextGameObject, item.unlockImageObject, item.lockText, item.newTextObject, item.unlockButton)),
            loadingPrefab = loadingOverlay(),
            contentView = make("content", null, new RectTransform()),
        };
        view.restoreButton = button("restore", "RESTORE", view, "restoreButtonPushed");
        view.backButton = button("back", "BACK", view, "backPushed");
        return asset(make("unlocksview", null, new RectTransform(), new Canvas(), view, view.contentView, view.restoreButton, view.backButton));
    }

    static GameObject removeAdsView()
    {
        var view = new removeadsinterface { priceLabel = label("price", ""), loadingPrefab = loadingOverlay() };
        view.buyButton = button("buy", "BUY", view, "buyButtonPushed");
        view.restoreButton = button("restore", "RESTORE", view, "restoreButtonPushed");
        view.backButton = button("back", "BACK", view, "backButtonPushed");
        return asset(make("removeadsview", null, new RectTransform(), new Canvas(), view, view.priceLabel, view.buyButton, view.restoreButton, view.backButton));
    }

    static void summary()
    {
        camera(new summarycamera());
        make("EventSystem", "eventsystem", new EventSystem());
        var panel = new unlockpanel
        {
            unlockText = label("unlocktext", ""),
            unlockImage = image("unlockimage"),
            particleObject = make("particles", null, new ParticleSystem()),
            groupControl = new CanvasGroup(),
        };
        var ui = new summaryinterface
        {
            bestScore = label("best", ""),
            currentScore = label("score", ""),
            unlockProgressText = label("progress", ""),
            unlockRankText = label("rank", ""),
            progressImage = image("progressbar"),
            newTextObject = label("new", "NEW"),
            prefabLoading = asset(label("loading", "LOADING")),
            prefabUnlockPanel = asset(make("unlockpanel", null, new RectTransform(), panel.groupControl, panel,
                panel.unlockText, panel.unlockImage, panel.particleObject)),
            ViewUnlocksPrefab = unlocksView(),
            removeAdsPrefab = removeAdsView(),
        };
        // Each button is made after ui so it can call ui's method, then listed as a child of the
        // canvas tagged summaryinterface.
        ui.restartButton = button("restart", "RESTART", ui, "restartPushed");
        ui.unlockButton = button("unlocks", "UNLOCKS", ui, "unlocksPushed");
        ui.removeAdButton = button("removeads", "REMOVE ADS", ui, "removeAdsPushed");
        ui.quitButton = button("quit", "QUIT", ui, "quitPushed");
        ui.leaderboardButton = button("leaderboard", "LEADERBOARD", ui, "leaderBoardPushed");
        make("Canvas", "summaryinterface", new RectTransform(), new Canvas(), ui, ui.bestScore, ui.currentScore,
            ui.unlockProgressText, ui.unlockRankText, ui.progressImage, ui.newTextObject, ui.restartButton,
            ui.unlockButton, ui.removeAdButton, ui.quitButton, ui.leaderboardButton);
    }
}
