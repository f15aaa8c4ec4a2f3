// The level scenes Level1..Level7: Canvas/collisionLayer (drop colliders `<item>_<n>`, 1 unit = 1 pixel),
// Canvas/ui (the controller, its lists scroll1/scroll2 and its own objects), `layer` (the skeletons), the manager last.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;
using static Scenes;

/// <summary>
/// Registers one scene builder per level with the engine; each builder runs when its scene loads
/// and links the controller, the layer and the manager through their public fields.
/// </summary>
static class Levels {
    /// <summary>
    /// n gives the scene name "Level"+n and the atlas paths, so n=3 registers "Level3" and lists
    /// from "levels/level3/level3_banner1.xml". With cats null neither list is built. extra gets
    /// the controller, the layer, the canvas and the collision layer, and runs after the shared
    /// objects and before the manager, so each level adds its own objects in between.
    /// </summary>
    static void Level<C, L>(int n, string[] cats, Action<C, L, Transform, Transform> extra) where C : LevelController where L : LevelLayer {
        Engine.RegisterScene("Level" + n, () => {
            Transform canvas = Canvas();
            Transform col = Go("collisionLayer", canvas).transform;
            Transform ui = Go("ui", canvas).transform;
            // The 768x1136 rect carries the ScreenCaptureRect that is handed to the controller as
            // screenRect.
            RectTransform screen = Go("screenRect", canvas).AddComponent<RectTransform>();
            screen.sizeDelta = new Vector2(768, 1136);
            ScreenCaptureRect shot = screen.gameObject.AddComponent<ScreenCaptureRect>();
            if (cats != null) {
                // Each category becomes an Image item whose sprite is taken from the level's
                // banner atlas under the category's own name, because Img falls back to the object
                // name when no sprite is given.
                Scroll("scroll1", ui, "levels/level" + n + "/level" + n + "_banner1.xml", cats);
                // scroll2 has no items, only a back button at y 500, and no click listener is
                // added to that button here.
                Btn("back", Scroll("scroll2", ui, null, null).transform, null, 0, 500, null, "levels/public_btn_back");
            }
            // The controller goes on the ui object, which already holds both lists when it is
            // added.
            C c = ui.gameObject.AddComponent<C>();
            c.screenRect = shot;
            L l = Root<L>("layer");
            extra(c, l, canvas, col);
            // The manager is created after the controller and the layer, and it gets both of them
            // at once.
            BaseLevelManager m = Root<BaseLevelManager>("manager");
            m.controller = c;
            m.layer = l;
        });
    }

    // Drop colliders, and the Indicators marking them (children named like the colliders).
    static void Targets(Transform canvas, Transform col, params (string name, float x, float y)[] ts) {
        // A call makes a single Indicators object. Each target gets a 120x100 collider and an
        // indicator image of the same name at the same spot.
        Transform ind = Go("Indicators", canvas).AddComponent<Indicators>().transform;
        foreach (var t in ts) {
            Col(t.name, col, t.x, t.y, 120, 100);
            Img(t.name, ind, t.x, t.y, null, "levels/indicator");
        }
    }

    // A hidden image holding the level's tool atlas, so the manager loads it.
    static void Use(Transform ui, int n, string sprite) {
        // The image sits at x -1000 and is disabled, so only its DynamicAsset does anything. For
        // example, n=4 with "gear" names "levels/level4/level4_use.xml" and the sprite "gear".
        Img("use", ui, -1000, 0, "levels/level" + n + "/level" + n + "_use.xml", sprite).enabled = false;
    }

    public static void Register() {
        Level<Level1Controller, Level1Layer>(1, new[] { "hair", "dress", "earrings", "eyelash", "eyeshadow", "headwear", "lip", "necklace", "top" }, (c, l, canvas, col) => {
            // The controller and the layer hold the same skeleton.
            c.girl = l.girl = Skel("girl", l.transform, 1, -1);
            l.sound = Sound(l.gameObject);
        });
        Level<Level2Controller, Level2Layer>(2, null, (c, l, canvas, col) => {
            c.jar = Img("jar", c.transform, 100, -150, null, "levels/level2/jar").transform;
            // Cup i's hover callback is taken from this array by index, so cup1 calls onFirstCupIn
            // and so on.
            UnityAction[] pour = { c.onFirstCupIn, c.onSecondCupIn, c.onThirdCupIn };
            c.cups = new Transform[3];
            c.waters = new SkeletonAnimation[3];
            for (int i = 0; i < 3; i++) {
                string cup = "cup" + (i + 1);
                // All three colliders lie on the jar at (100,-150) and are 250x250, so they
                // overlap completely.
                Col(cup + "_1", col, 100, -150, 250, 250);
                // The cups sit at x -250, 0 and 250. The layer path points each cup's
                // CollisionTriggerTool at the colliders under col.
                c.cups[i] = Drag(cup, c.transform, -250 + i * 250, 350, "levels/level2/" + cup, "Canvas/collisionLayer", pour[i]).transform;
                c.waters[i] = Skel("water" + (i + 1), l.transform, 1, -1.5f);
                // The water skeletons start inactive, like stir and putOut below.
                c.waters[i].gameObject.SetActive(false);
            }
            c.stir = Skel("stir", l.transform, 1, -1.5f);
            c.putOut = Skel("putOut", l.transform, 1, -1.5f);
            c.stir.gameObject.SetActive(false);
            c.putOut.gameObject.SetActive(false);
        });
        Level<Level3Controller, Level3Layer>(3, new[] { "hair", "dress", "top", "bottom", "shoes" }, (c, l, canvas, col) => {
            c.girl = l.girl = Skel("girl", l.transform, 1, -1);
            l.sound = Sound(l.gameObject);
        });
        Level<Level4Controller, Level4Layer>(4, new[] { "ballon", "daqitong", "shuazi", "penqi", "gear" }, (c, l, canvas, col) => {
            c.bicycle = l.bicycle = Skel("bicycle", l.transform, 0.5f, -1);
            c.arrow = Img("arrow", c.transform, 0, 0, null, "levels/level4/arrow");
            c.arrow.enabled = false;
            Use(c.transform, 4, "gear");
            // Ten drop targets, each with a collider and an indicator made by Targets.
            Targets(canvas, col, ("ballon_1", 50, 300), ("daqitong_1", 250, -150), ("daqitong_2", -150, -150),
                ("shuazi_1", -50, 50), ("shuazi_2", 100, 50), ("shuazi_3", 250, 50),
                ("penqi_1", -50, -50), ("penqi_2", 100, -50), ("penqi_3", 250, -50), ("gear_1", 50, -150));
        });
        Level<Level5Controller, Level5Layer>(5, new[] { "hair", "eyeliner", "eyelash", "eyeshadow", "blush", "lip", "shoes", "swimsuit" }, (c, l, canvas, col) => {
            c.girl = l.girl = Skel("girl", l.transform, 1, -1);
            l.sound = Sound(l.gameObject);
        });
        Level<Level6Controller, Level6Layer>(6, new[] { "buttom", "top", "shoes", "hair", "beard" }, (c, l, canvas, col) => {
            c.boy = l.boy = Skel("boy", l.transform, 1, -1);
            l.sound = Sound(l.gameObject);
            Use(c.transform, 6, "hair");
            // The five targets stand in one column at x 100, from y 330 down to y -380.
            Targets(canvas, col, ("hair_1", 100, 330), ("beard_1", 100, 200), ("top_1", 100, 50), ("buttom_1", 100, -150), ("shoes_1", 100, -380));
        });
        Level<Level7Controller, Level7Layer>(7, null, (c, l, canvas, col) => {
            c.text = Txt("text", c.transform, 0, -400).GetComponent<RectTransform>();
            // Skels fills the controller's public fields rebecca, elissa and thomas, placing them
            // at x -2, 0 and 2.
            Skels(c, l.transform, "rebecca", "elissa", "thomas");
        });
    }
}
