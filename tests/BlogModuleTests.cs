/*
 * Checks the TransformExtension helpers against a built level and a small hand-made tree. The
 * tests cover recursive listing order, search by exact name, layer setting, transform reset,
 * deferred child destruction and the MOTD string.
 */
using System.Collections.Generic;
using BlogModule;
using UnityEngine;
using Xunit;

public class BlogModuleTests : GameTest
{
    [Fact]
    public void TheLevelRootListsItsDescendantsDeepestFirst()
    {
        LevelScene scene = LevelScene.Build();
        // The list leaves out the root and puts each child before its parent. A deep row therefore
        // comes before WinScreen, and Canvas comes right after its child RatePopup.
        List<GameObject> all = scene.LevelRoot.transform.GetAllChildsRecursively();
        Transform canvas = scene.LevelRoot.transform.Find("Canvas");
        Assert.Equal(19, all.Count);
        Assert.DoesNotContain(scene.LevelRoot, all);
        Assert.True(all.IndexOf(canvas.Find("WinScreen/ScoreRow/RowTime").gameObject) < all.IndexOf(canvas.Find("WinScreen").gameObject));
        Assert.Equal(canvas.gameObject, all[all.IndexOf(canvas.Find("RatePopup").gameObject) + 1]);
    }

    [Fact]
    public void HelpersFindSetDestroyAndResetTheSubtree()
    {
        GameObject root = LevelScene.Make("Root");
        GameObject outer = LevelScene.Make("X", root);
        GameObject inner = LevelScene.Make("X", outer);
        LevelScene.Make("Other", root);
        // The search stops at the first match, which is outer and not inner. It is case sensitive,
        // so "x" finds nothing, and it never returns the transform it starts from.
        Assert.Same(inner, root.transform.FindChildRecursively("X"));
        Assert.Null(root.transform.FindChildRecursively("x"));
        Assert.Null(inner.transform.FindChildRecursively("X"));

        // A mask of 1 << 8 must turn into layer 8 on every object in the subtree, the root
        // included.
        root.transform.SetLayerRecursively(1 << 8);
        Assert.All(new[] { root, outer, inner }, o => Assert.Equal(8, o.layer));

        root.transform.position = new Vector3(5, 5, 0);
        outer.transform.localPosition = new Vector3(1, 2, 3);
        outer.transform.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
        outer.transform.localScale = new Vector3(2, 2, 2);
        outer.transform.ResetTransformation();
        // Outer's world position ends at zero even though root sits at (5,5,0). So position is
        // reset in world space, while rotation and scale are reset locally.
        Assert.Equal(Vector3.zero, outer.transform.position);
        Assert.Equal(Quaternion.identity, outer.transform.localRotation);
        Assert.Equal(Vector3.one, outer.transform.localScale);

        // Destruction is deferred: both children remain until Engine.Frame ends the frame. After
        // that, inner compares equal to null through Unity's overloaded equality.
        root.transform.DestroyChildren();
        Assert.Equal(2, root.transform.childCount);
        Engine.Frame();
        Assert.Equal(0, root.transform.childCount);
        Assert.True(inner == null);
        Assert.Equal("Baal Post!", TransformExtension.MOTD());
    }
}
