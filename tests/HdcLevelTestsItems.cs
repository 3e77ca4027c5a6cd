/*
 * Checks that scenery items 2 to 6 stand upright on the turned map, answer taps by switching clips
 * and colliders, and keep one piece moving. Build fills every public GameObject field of the
 * chosen item type by reflection. Each field gets a sprite with an animator under holders h2 and
 * h1, and the tapped names become buttons whose messages go to the root. The Load callback swaps
 * this scenery in for the level's own and stores it in the static item. Piece and the helpers
 * built on it read that field, so they work only after Load.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static HdcLevelTests;
using Object = UnityEngine.Object;

/// <summary>The scenery hdc_play1 does not hold: MapItem2HDC to MapItem6HDC, built here in place of its
/// MapItem1HDC (every field a sprite with an animator under two holders, the tapped ones buttons), on a map turned by 180
/// (seed 13) where the camera stays still for the first 3 s.</summary>
[Collection("Game")]
public class HdcLevelTestsItems
{
    /// <summary>
    /// Every animator gets all these clips, each with ten frames named clip plus digit (frog1 gives
    /// frog10 to frog19), so a StartsWith check on the sprite name tells which clip is showing.
    /// </summary>
    static readonly string[] Clips = { "anim", "san1", "san2", "rabbit2", "frog1", "frog2", "snake1", "snake2", "snake3", "yhy" };
    /// <summary>
    /// Fields with these names get a collider and a tk2dUIItem; every other field stays untappable.
    /// </summary>
    static readonly string[] Taps = { "snowMan", "sm", "santa", "san", "rabbit", "frog", "snake1", "snake2", "yhy", "moon" };

    static MapItemBaseHDC Build(int n, Transform map)
    {
        GameObject root = Scenes.Obj("items", map, -6.16f, -2);
        // Any n other than 2 to 5 builds MapItem6HDC.
        MapItemBaseHDC item = n == 2 ? root.AddComponent<MapItem2HDC>() : n == 3 ? root.AddComponent<MapItem3HDC>()
            : n == 4 ? root.AddComponent<MapItem4HDC>() : n == 5 ? root.AddComponent<MapItem5HDC>() : (MapItemBaseHDC)root.AddComponent<MapItem6HDC>();
        int i = 0;
        foreach (FieldInfo f in item.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            // Lays holders on a grid of five columns. The i % 5 term reads i before i++ increments
            // it, so i = 7 sits at x = 2 * 1.5 - 3 = 0 and y = 1 * 3 - 1.5 = 1.5.
            Transform holder = Scenes.Obj("h1", Scenes.Obj("h2", root.transform, i % 5 * 1.5f - 3, i++ / 5 * 3 - 1.5f).transform).transform;
            GameObject piece = Scenes.Sprite(f.Name, holder);
            tk2dSpriteAnimator anim = piece.AddComponent<tk2dSpriteAnimator>();
            anim.clips.AddRange(Clips.Select(c => new tk2dSpriteAnimationClip { name = c, frames = Enumerable.Range(0, 10).Select(k => c + k).ToArray() }));
            anim.defaultClipName = "anim";
            if (Taps.Contains(f.Name))
            {
                // The frog's button is its h1 holder, not the sprite, which is why case 4 reads
                // the collider from Piece("frog").parent.
                GameObject button = f.Name == "frog" ? holder.gameObject : piece;
                button.AddComponent<BoxCollider>();
                tk2dUIItem ui = button.AddComponent<tk2dUIItem>();
                ui.sendMessageTarget = root;
                // The handler is on plus the name with its first letter upper and the rest lower:
                // snowMan gives onSnowman and snake1 gives onSnake1; sm is special-cased to onSM.
                ui.SendMessageOnClickMethodName = "on" + (f.Name == "sm" ? "SM" : char.ToUpper(f.Name[0]) + f.Name.Substring(1).ToLower());
            }
            // An empty list splits to nothing through RemoveEmptyEntries, so most pieces get no
            // children.
            string children = f.Name == "santa" ? "hand0,hand1,hand2" : f.Name == "flag" ? "flag1,flag2,flag3,fan" : f.Name == "rabbit" ? "rope1,rope2,rope3" : "";
            foreach (string c in children.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                GameObject child = Scenes.Sprite(c, piece.transform);
                if (c.StartsWith("flag"))
                {
                    child.AddComponent<SkinnedMeshRenderer>();
                }
                if (c.StartsWith("rope"))
                {
                    Scenes.Sprite("ball", child.transform);
                }
            }
            f.SetValue(item, piece);
        }
        // Only MapItem3HDC also gets a LineRenderer on the root, in its r field.
        if (item is MapItem3HDC three)
        {
            three.r = root.AddComponent<LineRenderer>();
        }
        return item;
    }

    static MapItemBaseHDC item;

    static Transform Piece(string path)
    {
        // Matches the path against the end of parent/name and includes inactive objects, so hidden
        // hands are found. The first match wins, and First throws when none exists.
        return item.GetComponentsInChildren<Transform>(true).First(t => ("/" + t.parent.name + "/" + t.name).EndsWith("/" + path));
    }

    static string Sprite(string path)
    {
        return Piece(path).GetComponent<tk2dSprite>().spriteName;
    }

    static void TapOn(string path)
    {
        Program.Tap(Piece(path).position);
    }

    static bool Tappable(string path)
    {
        // Reads the collider on the piece itself, so it does not serve the frog, whose collider is
        // on its holder.
        return Piece(path).GetComponent<BoxCollider>().enabled;
    }

    [Theory]
    [InlineData(2, "duck1,duck2,duck3,shuzhi,snowMan,qie,sm,santa,box", "qie")]
    [InlineData(3, "flag,san,rabbit,dun,boat", "fan")]
    [InlineData(4, "frog,eyu,duck0,duck1,duck2,duck3", "duck0")]
    [InlineData(5, "snake1,snake2,f1", "f2")]
    [InlineData(6, "moon,ship,cao,yhy", "bee1")]
    public void SceneryTwoToSixStandsUprightOnTheTurnedMapMovesAndPlaysWhenTapped(int n, string upright, string mover)
    {
        Load(13, 1, p =>
        {
            Object.Destroy(p.items.gameObject);
            p.items = item = Build(n, p.map.transform);
        });
        Assert.Equal(180f, panelMapHDC.mapRoa);
        foreach (string name in upright.Split(','))
        {
            // DeltaAngle brings z into -180 to 180, so 359 degrees reads -1; pieces may lean
            // anywhere from 21 degrees one way to 6 the other.
            Assert.InRange(Mathf.DeltaAngle(0, Piece(name).rotation.eulerAngles.z), -21f, 6f);
        }
        // Captured before the taps and compared at the end, after everything below has had time to
        // play.
        Vector3 at = Piece(mover).localPosition, turn = Piece(mover).localEulerAngles;
        switch (n)
        {
            case 2:
                TapOn("snowMan");
                TapOn("snowMan");
                Assert.Equal("hdc_sm3", Sprite("snowMan"));
                TapOn("sm");
                Assert.StartsWith("anim", Sprite("sm"));
                TapOn("santa");
                // Tapping santa shows hand2 and hides hand0; one second later they swap back.
                Assert.True(Piece("hand2").gameObject.activeSelf && !Piece("hand0").gameObject.activeSelf);
                Host.Seconds(1);
                Assert.True(!Piece("hand2").gameObject.activeSelf && Piece("hand0").gameObject.activeSelf);
                Assert.True(Piece("duck1").GetComponent<tk2dSprite>().FlipX);
                break;
            case 3:
                TapOn("san");
                Assert.StartsWith("san1", Sprite("san"));
                TapOn("san");
                Assert.StartsWith("san2", Sprite("san"));
                // The ball is kept before the tap because it is later detached and can no longer
                // be found through Piece.
                Transform ball = Piece("rope1/ball");
                float y = ball.position.y;
                TapOn("rabbit");
                Assert.StartsWith("rabbit2", Sprite("rabbit"));
                Assert.False(Tappable("rabbit"));
                Host.Seconds(1);
                Assert.Null(ball.parent);
                Assert.True(ball.position.y > y + 0.3f);
                Assert.Null(Piece("rabbit").Find("rope1"));
                break;
            case 4:
                // Switch sections share one scope, so this reuses the y declared in case 3.
                y = Piece("frog").position.y;
                TapOn("frog");
                Assert.StartsWith("frog1", Sprite("frog"));
                Assert.False(Piece("frog").parent.GetComponent<BoxCollider>().enabled);
                Host.Seconds(0.2f);
                Assert.True(Piece("frog").position.y > y + 0.3f);
                Host.Seconds(0.5f);
                Assert.StartsWith("frog2", Sprite("frog"));
                Assert.True(Piece("frog").parent.GetComponent<BoxCollider>().enabled);
                // By 0.7 s after the tap the frog is back at its starting height to three
                // decimals.
                Assert.Equal(y, Piece("frog").position.y, 3);
                break;
            case 5:
                TapOn("snake1");
                Assert.StartsWith("snake1", Sprite("snake1"));
                // While the snake plays its first clip its collider is off; 0.7 s later it shows
                // snake2 and is tappable again.
                Assert.False(Tappable("snake1"));
                Host.Seconds(0.7f);
                Assert.StartsWith("snake2", Sprite("snake1"));
                Assert.True(Tappable("snake1"));
                TapOn("snake2");
                Assert.StartsWith("snake2", Sprite("snake2"));
                Host.Seconds(0.7f);
                Assert.StartsWith("snake3", Sprite("snake2"));
                Assert.True(Tappable("snake2"));
                break;
            case 6:
                TapOn("yhy");
                Assert.StartsWith("yhy", Sprite("yhy"));
                Assert.False(Tappable("yhy"));
                Host.Seconds(0.4f);
                Assert.True(Tappable("yhy"));
                TapOn("moon");
                Assert.False(Tappable("moon"));
                Host.Seconds(1.6f);
                Assert.True(Tappable("moon"));
                // After the moon's 1.6 s turn its collider is back on and its local z reads 90 to
                // one decimal.
                Assert.Equal(90f, Piece("moon").localEulerAngles.z, 1);
                break;
        }
        Host.Seconds(0.5f);
        // Either a change of place or of angle counts as movement.
        Assert.True(at != Piece(mover).localPosition || turn != Piece(mover).localEulerAngles);
    }
}
