/*
 * Checks single components and the test scene by building objects directly and stepping simulated
 * time. Most tests call Engine.Reset, create objects with the statically imported Obj and Body
 * helpers and set the component fields. They then call Engine.StartScene and advance with
 * Commands.Wait. The other tests start a full scene with Play.Start and drive it with Play.Do
 * command strings, which also fail the test if the engine has logged errors.
 */
using System.Collections.Generic;
using RProject;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Make;

/// <summary>
/// The test scene and the single components under the engine stand-in (issue jobs 24, 26 to 30,
/// 33).
/// </summary>
public class ComponentTests
{
    [Fact]
    public void TheTestSceneChangesLanesByTheArrowKeys()
    {
        // testScene: true makes Play.Start build the scene with SceneBuilder.BuildTest instead of
        // the main scene.
        Play.Start(testScene: true);
        PlayerMain player = Object.FindObjectOfType<PlayerMain>();
        // After 0.2 s the lane change is still under way. The later 0.5 s wait lets the second
        // move finish, so the player is Running again in lane 0.
        Play.Do("key LeftArrow", "wait 0.2");
        Assert.Equal(PlayerBase.PlayerStatus.MovingLeft, player.currentStatus);
        Play.Do("key LeftArrow", "wait 0.5");
        Assert.Equal(0, player.currentLane);
        Assert.Equal(PlayerBase.PlayerStatus.Running, player.currentStatus);
        // The third argument is xunit's decimal precision: both values are rounded to 3 places
        // before comparing. Lane 0 and lane 2 are expected at mirrored x values.
        Assert.Equal(-3.592294f, player.transform.position.x, 3);
        // The 0.7 s waits let each move finish before the next key; lane 2 is expected after three
        // presses.
        Play.Do("key RightArrow", "wait 0.7", "key RightArrow", "wait 0.7", "key RightArrow", "wait 0.7");
        Assert.Equal(2, player.currentLane);
        Assert.Equal(3.592294f, player.transform.position.x, 3);
        // show prints the current screen, and Do returns only the text printed since its previous
        // call.
        Assert.Contains("Stadium turned", Play.Do("show"));
        Assert.NotEqual(Quaternion.identity, GameObject.Find("EVR_Stadium_Baner").transform.rotation);
    }

    [Fact]
    public void TimePlayControllerShowsRealAndVirtualTime()
    {
        Engine.Reset();
        TimePlayController clock = Obj("Clock").AddComponent<TimePlayController>();
        clock.lblHour = Obj("Hour").AddComponent<TextMesh>();
        clock.lblMin = Obj("Min").AddComponent<TextMesh>();
        clock.lblSec = Obj("Sec").AddComponent<TextMesh>();
        Engine.StartScene();
        // 3725 seconds is 1 hour (3600) plus 2 minutes (120) plus 5 seconds, which gives the
        // two-digit labels 01, 02 and 05.
        clock.SetMin(3725);
        Assert.Equal(new[] { "01", "02", "05" }, new[] { clock.lblHour.text, clock.lblMin.text, clock.lblSec.text });
        clock.isVirtual = true;
        // In virtual mode after Init(180), SetMin(60) is expected to show 00:30 and an empty hour
        // label, so the virtual display is not the raw count.
        clock.Init(180);
        clock.SetMin(60);
        Assert.Equal(new[] { "", "00", "30" }, new[] { clock.lblHour.text, clock.lblMin.text, clock.lblSec.text });
        // Without hours, TimeToString gives only minutes and seconds; the three out values are
        // discarded.
        Assert.Equal("00:59", TimePlayController.TimeToString(59, out _, out _, out _));
    }

    [Fact]
    public void MyProgressBarClampsItsValue()
    {
        Engine.Reset();
        MyProgressBar bar = Obj("Bar").AddComponent<MyProgressBar>();
        bar.fore = Obj("Fore").AddComponent<SpriteRenderer>();
        bar.thumb = Obj("Thumb").AddComponent<SpriteRenderer>();
        // 1.4 is clamped to 1 and the thumb's local x follows it. The fore sprite's x scale tracks
        // the value: 0.25 stays 0.25 and -2 clamps to 0.
        bar.value = 1.4f;
        Assert.Equal(1f, bar.value);
        Assert.Equal(1f, bar.thumb.transform.localPosition.x);
        bar.value = 0.25f;
        Assert.Equal(0.25f, bar.fore.transform.localScale.x);
        bar.value = -2;
        Assert.Equal(0f, bar.fore.transform.localScale.x);
    }

    [Fact]
    public void SettingSwitchFlipsOnAClick()
    {
        // The switch is added to a full Play.Start scene so that clicks run through Play.Do, whose
        // returned text carries the tap sound.
        Play.Start();
        GameObject go = new GameObject("Switch");
        SettingSwitch settingSwitch = go.AddComponent<SettingSwitch>();
        settingSwitch.lbOn = Obj("On", go.transform).AddComponent<UILabel>();
        settingSwitch.lbOff = Obj("Off", go.transform).AddComponent<UILabel>();
        settingSwitch.goSwitch = Obj("Knob", go.transform);
        settingSwitch.posOn = new Vector3(20, 0, 0);
        settingSwitch.posOff = new Vector3(-20, 0, 0);
        // The first click turns the switch on: stt becomes true, the On label shows, Off is hidden
        // and the knob moves to posOn. The second click reverses all of it and puts the knob at x
        // -20.
        Assert.Contains("Sound: ButtonTap", Play.Do("click Switch ClickMe"));
        Assert.True(settingSwitch.stt);
        Assert.True(settingSwitch.lbOn.gameObject.activeSelf);
        Assert.False(settingSwitch.lbOff.gameObject.activeSelf);
        Assert.Equal(20, settingSwitch.goSwitch.transform.localPosition.x);
        Play.Do("click Switch ClickMe");
        Assert.False(settingSwitch.stt);
        Assert.True(settingSwitch.lbOff.gameObject.activeSelf);
        Assert.Equal(-20, settingSwitch.goSwitch.transform.localPosition.x);
    }

    /// <summary>
    /// Builds a straight two-node spline from the origin to (0, 0, length).
    /// </summary>
    static Spline Line(float length)
    {
        Spline spline = Obj("Spline").AddComponent<Spline>();
        spline.splineNodes = new List<Transform> { Obj("A").transform, Obj("B", null, 0, 0, length).transform };
        return spline;
    }

    [Fact]
    public void SplineAnimatorsFollowAndPullTowardTheSpline()
    {
        Engine.Reset();
        Spline spline = Line(10);
        SplineAnimator once = Obj("Once").AddComponent<SplineAnimator>();
        once.spline = spline;
        // In these checks speed 0.5 covers half of the 10-long spline per second. After 1 s, once
        // is at z 5. After 2.5 s, once is held at the end at z 10, while loop has gone 1.25
        // lengths and wrapped to 0.25 × 10 = 2.5.
        once.speed = 0.5f;
        SplineAnimator loop = Obj("Loop").AddComponent<SplineAnimator>();
        loop.spline = spline;
        loop.speed = 0.5f;
        loop.wrapMode = WrapMode.Loop;
        // The body starts 3 units to the side of the line with gravity off, so only
        // SplineAnimatorGravity moves it. After 1 s it is expected to have negative x velocity and
        // x below 3.
        GameObject body = Obj("Body", null, 3, 0, 5);
        Body(body, false).useGravity = false;
        body.AddComponent<SplineAnimatorGravity>().spline = spline;
        Engine.StartScene();
        Commands.Wait(1);
        // Precision 0 rounds to whole units, so once only needs to be near z 5.
        Assert.Equal(5, once.transform.position.z, 0);
        Assert.True(body.GetComponent<Rigidbody>().velocity.x < 0);
        Assert.True(body.transform.position.x < 3);
        Commands.Wait(1.5f);
        Assert.Equal(10, once.transform.position.z, 3);
        Assert.Equal(2.5f, loop.transform.position.z, 0);
    }

    [Fact]
    public void SmallAnimatorsAndTheParticleSpawner()
    {
        Engine.Reset();
        YAnimator bob = Obj("Bob", null, 0, 1, 0).AddComponent<YAnimator>();
        bob.yOffset = 0.5f;
        // The bobber starts at y 1 with yOffset 0.5 and speed π, and is expected at 1.5 after half
        // a second, the full offset above its start.
        bob.speed = Mathf.PI;
        ShadowPos shadow = Obj("ShadowPos").AddComponent<ShadowPos>();
        // The flyer is at (2, 0.25, 7); the shadow is expected under it at y 0.1 with an x scale
        // of 0.75.
        shadow.moveObj = Obj("Flyer", null, 2, 0.25f, 7);
        shadow.ShadowObj = Obj("Shadow");
        GameObject pushed = Obj("Pushed");
        Body(pushed, false).useGravity = false;
        pushed.AddComponent<Test>();
        GameObject poolObject = Obj("Pool");
        poolObject.AddComponent<SpawnPool>().poolName = "Sparks";
        GameObject sparks = Obj("Spark");
        sparks.AddComponent<ParticleSystem>();
        // The spark object becomes a prefab, and the spawner's pool name matches the pool's.
        // Spawned copies go under Pool: one child after 0.5 s, two after 2 s, and the second is
        // already playing.
        Engine.MakePrefab(sparks);
        ReallySimpleParticleSpawner spawner = Obj("Spawner").AddComponent<ReallySimpleParticleSpawner>();
        spawner.poolName = "Sparks";
        spawner.prefab = sparks.GetComponent<ParticleSystem>();
        Engine.StartScene();
        Commands.Wait(0.5f);
        Assert.Equal(1.5f, bob.transform.position.y, 1);
        Assert.Equal(new Vector3(2, 0.1f, 7), shadow.ShadowObj.transform.position);
        Assert.Equal(0.75f, shadow.ShadowObj.transform.localScale.x, 3);
        Assert.True(pushed.transform.position.z > 10);
        Assert.Equal(1, poolObject.transform.childCount);
        Commands.Wait(1.5f);
        Assert.Equal(2, poolObject.transform.childCount);
        Assert.True(poolObject.transform.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void ABoostRowShowsAndHidesItsInfo()
    {
        Play.Start();
        Play.Do("click Play PlayClick");
        BoostItemViewController row = GameObject.Find("BoostRow1").GetComponent<BoostItemViewController>();
        // InfoClick toggles. The first click sets showInfo and plays the show clip; the second
        // plays the hide clip.
        Play.Do("click Info1 InfoClick");
        Assert.True(row.showInfo);
        Assert.True(row.anim.IsPlaying("AnimBtnInfoShow"));
        Play.Do("click Info1 InfoClick");
        Assert.True(row.anim.IsPlaying("AnimBtnInfoHide"));
        Transform panel = GameObject.Find("InfoPanel1").transform;
        // Opening the info panel scales it to one and closing it scales it to zero; each gets 0.5
        // s to finish.
        Play.Do("click Info1 BtnInfoOpenClick", "wait 0.5");
        Assert.Equal(Vector3.one, panel.localScale);
        Play.Do("click InfoClose1 BtnInfoCloseClick", "wait 0.5");
        Assert.Equal(Vector3.zero, panel.localScale);
    }
}
