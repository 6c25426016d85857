using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MaskPhotoCostumeTests : SceneTest
{
    /// <summary>
    /// Each array holds three distinct textures, so every index can be told apart by reference.
    /// Entry i of masks, maskImages and previews together make up one mask choice.
    /// </summary>
    readonly Texture[] masks = Textures(3), maskImages = Textures(3), previews = Textures(3);
    /// <summary>
    /// Shared RawImages that the assertions read back after the component writes its chosen
    /// textures into them.
    /// </summary>
    readonly RawImage alphaMask = Add<RawImage>(), preview = Add<RawImage>("preview");
    readonly PlayMakerFSM lastUse = Add<PlayMakerFSM>();

    /// <summary>
    /// The lambda ignores i, so the textures differ only by identity.
    /// </summary>
    static Texture[] Textures(int count) => Enumerable.Range(0, count).Select(i => new Texture2D(4, 4)).ToArray();

    /// <summary>
    /// The GameObject also carries a PlayMakerFSM, whose sentEvents the capture test reads. cam and
    /// camScript may be null; the retry tests rely on a null cam that is assigned later.
    /// </summary>
    obamaCaap Mask(Camera cam, getFrontcam camScript = null)
    {
        GameObject maker = new GameObject("mask");
        maker.AddComponent<PlayMakerFSM>();
        obamaCaap mask = maker.AddComponent<obamaCaap>();
        (mask.alphaMask, mask.preview, mask.textAlpha, mask.textAlpha_PNG, mask.previewPNG) = (alphaMask, preview, masks, maskImages, previews);
        (mask.cam, mask.camScript, mask.lastUse) = (cam, camScript, lastUse);
        return mask;
    }

    /// <summary>
    /// The capture test expects the photo to take exactly this 64x32 target size.
    /// </summary>
    static Camera RenderingCamera()
    {
        Camera cam = Add<Camera>("camera");
        cam.targetTexture = new RenderTexture(64, 32, 24);
        return cam;
    }

    [Fact]
    public void MaskChoiceStopsAtBothEndsAndPublishesTheChoice()
    {
        // With no stored globals, the first frame selects index 0 and publishes it to alphaType,
        // alphaMask and the preview.
        obamaCaap mask = Mask(null);
        Engine.Frame();
        Assert.Same(masks[0], Global("alphaType").Value);
        Assert.Same(maskImages[0], Global("alphaMask").Value);
        Assert.Same(previews[0], preview.texture);
        // DownScale at index 0 stays at 0 rather than wrapping.
        mask.DownScale();
        Assert.Equal(0, mask.iii);
        // Four UpScale calls from 0 would reach 4, but the index stops at 2, the last of three
        // masks.
        for (int i = 0; i < 4; i++) mask.UpScale();
        Assert.Equal(2, mask.iii);
        Assert.Same(masks[2], Global("alphaType").Value);
        Assert.Same(maskImages[2], alphaMask.texture);
        Assert.Same(previews[2], preview.texture);
        // One step down from 2 gives maskImages[1], so DownScale also republishes the globals.
        mask.DownScale();
        Assert.Same(maskImages[1], Global("alphaMask").Value);
    }

    [Fact]
    public void MaskChoiceKeepsAStoredMask()
    {
        // Presetting both globals makes the component start from the stored mask instead of index
        // 0. The preview then shows the mask image, not previews[2].
        Global("alphaType").Value = masks[2];
        Global("alphaMask").Value = maskImages[2];
        obamaCaap mask = Mask(null);
        Engine.Frame();
        Assert.Same(masks[2], mask.alphaInput);
        Assert.Same(maskImages[2], preview.texture);
        Assert.Same(maskImages[2], Global("alphaMask").Value);
        // DownScale from the stored mask lands on masks[1], so the stored choice also set the
        // starting position.
        mask.DownScale();
        Assert.Same(masks[1], Global("alphaType").Value);
    }

    [Fact]
    public void PhotoCaptureReadsTheCameraIntoObamaAndLast()
    {
        obamaCaap mask = Mask(RenderingCamera());
        Engine.Frame();
        // recandRec hides the preview at once, but the photo is read later, so RunUntil waits for
        // the "y" event with a limit of 5.
        mask.recandRec();
        Assert.False(preview.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => mask.GetComponent<PlayMakerFSM>().sentEvents.Contains("y"), 5));
        // The photo has the camera's 64x32 size, and the same texture object is stored as both
        // obama and last.
        Texture photo = Global("obama").Value;
        Assert.Equal((64, 32), (photo.width, photo.height));
        Assert.Same(photo, Global("last").Value);
    }

    [Fact]
    public void PhotoCaptureWithoutCameraRetriesUntilOneIsAssigned()
    {
        obamaCaap mask = Mask(null);
        Engine.Frame();
        // While cam is null, obama stays unset through Run(60). Once a camera is assigned, the
        // photo appears within 16 more steps, so capture keeps retrying.
        mask.recandRec();
        Engine.Run(60);
        Assert.Null(Global("obama").Value);
        mask.cam = RenderingCamera();
        Assert.True(Engine.RunUntil(() => Global("obama").Value, 16));
    }

    [Fact]
    public void ReuseTheLastPhotoStopsTheFrontCameraAndSendsY()
    {
        // After the first frame, the front-camera script's frontCam is playing and is shown in
        // camView.
        getFrontcam front = new GameObject("front").AddComponent<getFrontcam>();
        front.camView = front.gameObject.AddComponent<RawImage>();
        Texture last = new Texture2D(8, 8);
        Global("last").Value = last;
        obamaCaap mask = Mask(null, front);
        Engine.Frame();
        Assert.True(front.frontCam.isPlaying);
        Assert.Same(front.frontCam, front.camView.texture);
        mask.gameObject.SendMessage("useTexture");
        // No camera exists for 20 steps. Once one is assigned, the reuse path sends "y" to
        // lastUse, stops the front camera and publishes the stored last texture as obama, while
        // the mask's own FSM receives nothing.
        Engine.Run(20);
        mask.cam = RenderingCamera();
        Assert.True(Engine.RunUntil(() => lastUse.sentEvents.Contains("y"), 16));
        Assert.False(front.frontCam.isPlaying);
        Assert.Same(last, Global("obama").Value);
        Assert.Empty(mask.GetComponent<PlayMakerFSM>().sentEvents);
    }

    [Fact]
    public void CostumeSwapMovesEveryLimbOnePartAFrame()
    {
        // Fills every public field that swapBody declares: each Sprite[] field gets two sprites,
        // and every other field gets a SpriteRenderer named after the field.
        swapBody body = Add<swapBody>("body");
        foreach (FieldInfo field in typeof(swapBody).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            field.SetValue(body, field.FieldType == typeof(Sprite[]) ? new[] { new Sprite(), new Sprite() } : Add<SpriteRenderer>(field.Name));
        }
        // A null dress entry for costume 1 lets the final check show that the dress keeps
        // dress[0].
        body.dress[1] = null;
        // Thirteen limb renderers, in the order the expected sprites below follow.
        SpriteRenderer[] parts = { body.body_spr, body.lefthand_spr, body.lefthandup_spr, body.lefthandlow_spr, body.righthand_spr, body.righthandup_spr, body.righthandlow_spr,
            body.leftupleg_spr, body.rightupleg_spr, body.leftlowleg_spr, body.rightlowleg_spr, body.leftfoot_spr, body.rightfoot_spr };
        // The upper and lower arm renderers both take the up_hand sprites.
        Sprite[] Expected(int costume) => new[] { body.mainBody, body.left_hand, body.leftup_hand, body.leftup_hand, body.right_hand, body.rightup_hand, body.rightup_hand,
            body.left_upperleg, body.right_upperleg, body.left_lowleg, body.right_lowleg, body.left_foot, body.right_foot }.Select(sprites => sprites[costume]).ToArray();

        Engine.Frame();
        Assert.Equal(Expected(0), parts.Select(part => part.sprite));
        Assert.Same(body.dress[0], body.dress_spr.sprite);
        // Costume 2 is past the end of the two-sprite arrays; after 12 steps every part still
        // shows costume 0.
        body.Changespr(2);
        Engine.Run(12);
        Assert.Equal(Expected(0), parts.Select(part => part.sprite));
        // Right after Changespr(1) only the body has switched while the left hand still shows
        // costume 0. Twelve more steps move all 13 parts.
        body.Changespr(1);
        Assert.Same(body.mainBody[1], body.body_spr.sprite);
        Assert.Same(body.left_hand[0], body.lefthand_spr.sprite);
        Engine.Run(12);
        Assert.Equal(Expected(1), parts.Select(part => part.sprite));
        Assert.Same(body.dress[0], body.dress_spr.sprite);
    }
}
