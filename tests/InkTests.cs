/*
 * Tests the ink spawner under a canvas that also holds a Glass object. The splat prefab carries an
 * Image, a RectTransform and a Splatter with two sprites. Splats are read as the spawner's
 * children. The tests check their count over time, their shared colour, their alpha with goggles
 * or an active Glass, how far they fall each frame, and their removal by timeout or by Reset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InkTests : SceneTest
{
    /// <summary>The canvas with its Glass and the ink spawner, as the scene holds them.</summary>
    static InkSpawner Ink(bool glassActive)
    {
        GameObject canvas = new GameObject("Canvas");
        GameObject glass = new GameObject("Glass");
        glass.transform.parent = canvas.transform;
        glass.SetActive(glassActive);
        InkSpawner ink = Make<InkSpawner>("InkSpawner");
        ink.transform.parent = canvas.transform;
        ink.splat = Engine.Prefab(new GameObject("InkSplat", typeof(RectTransform), typeof(Image), typeof(Splatter)));
        ink.splat.GetComponent<Splatter>().sprites = new List<Sprite> { new Sprite { name = "Blot" }, new Sprite { name = "Drip" } };
        return ink;
    }

    static List<Splatter> Splats(InkSpawner ink)
    {
        return ink.transform.Cast<Transform>().Select(t => t.GetComponent<Splatter>()).ToList();
    }

    [Fact]
    public void ThreeSplatsOfOneColourComeApartFallAndGoTogetherAtTwoSeconds()
    {
        InkSpawner ink = Ink(false);
        ink.SpawnInk(false);
        // One splat exists at once; the other two arrive within 0.5 seconds.
        Assert.Single(Splats(ink));
        Engine.Run(0.5f);

        List<Splatter> splats = Splats(ink);
        Assert.Equal(3, splats.Count);
        List<float> heights = splats.Select(s => s.transform.localPosition.y).ToList();
        Engine.Frame();
        for (int i = 0; i < 3; i++)
        {
            Image image = splats[i].GetComponent<Image>();
            Assert.Equal(splats[0].splatColor, splats[i].splatColor);
            Assert.Equal(255, splats[i].splatColor.a);
            Assert.Equal(1f, image.color.a);
            Assert.Contains(image.sprite, splats[i].sprites);
            // Between two frames each splat drops between 20 and 39 times 0.02 units, with a 0.001
            // margin either side.
            Assert.InRange(heights[i] - splats[i].transform.localPosition.y, 20 * 0.02f - 1e-3f, 39 * 0.02f + 1e-3f);
        }
        // At 1.8 seconds plus a frame all three remain; by 2.1 seconds all are gone.
        Engine.Run(1.3f);
        Assert.Equal(3, ink.transform.childCount);
        Engine.Run(0.3f);
        Assert.Equal(0, ink.transform.childCount);
    }

    [Fact]
    public void GogglesGiveAlpha50AnActiveGlassShowsThemAt04AndResetRemovesThem()
    {
        InkSpawner ink = Ink(true);
        ink.SpawnInk(true);
        Engine.Run(0.5f);
        // With goggles the Color32 alpha is 50 of 255, and the active Glass sets the image alpha
        // to 0.4 instead of 1.
        Assert.All(Splats(ink), s => Assert.Equal(50, s.splatColor.a));
        Assert.All(Splats(ink), s => Assert.Equal(0.4f, s.GetComponent<Image>().color.a));

        ink.Reset();
        // A frame must pass after Reset before the children are gone.
        Engine.Frame();
        Assert.Equal(0, ink.transform.childCount);
    }
}
