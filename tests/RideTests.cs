/*
 * Checks riding on flat ground and tricks in the air on fresh rides: spawning with the stored
 * clothing and camera, speeding up, turning and braking, walls, jump height, trick and spin
 * points, and falls. TrickTests reads the banked score from the HUD label at (512, 0) and tracks
 * peak height frame by frame.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static Play;

public class RideTests
{
    // Rolls ahead for a second, then jumps with Space held for the charge.


    [Fact]
    public void RiderSpawnsInThirdPersonWearingTheChosenItems()
    {
        // CustomSetup 120 wears Hat2, ChestNewJacket2 and Pants1, and the stored camera settings
        // go to the spawned camera's SmoothFollow.
        Ride(saved: new (string, object)[] { ("CustomSetup", "120"), ("CamDistance", 4f), ("CamHeight", 1.5f), ("CamDamping", 5f) });
        Assert.True(Vector3.Distance(GameObject.Find("SpawnPos").transform.position, Rider.transform.position) < 0.5f);
        Assert.True(RiderModel.Find("Hat2").gameObject.activeSelf && RiderModel.Find("ChestNewJacket2").gameObject.activeSelf && RiderModel.Find("Pants1").gameObject.activeSelf);
        Assert.False(RiderModel.Find("Hat1").gameObject.activeSelf || RiderModel.Find("Shirt1").gameObject.activeSelf);
        SmoothFollow cam = Get<SmoothFollow>("MainCam(Clone)");
        Assert.Equal(4f, cam.distance);
        Assert.Equal(5f, cam.rotationDamping);
        Assert.Equal(Rider.transform, cam.target.parent);
        // The distance is measured in the ground plane, so the camera's height does not count
        // toward the 4 units.
        Assert.Equal(4f, Vector3.Distance(new Vector3(cam.transform.position.x, 0, cam.transform.position.z), new Vector3(Rider.transform.position.x, 0, Rider.transform.position.z)), 1);
    }

    [Fact]
    public void FirstPersonPutsTheCameraAtTheEyeWithTheHeadHidden()
    {
        // In first person the camera hangs from the Eye, and the head, hat and jacket are hidden
        // while the shirt stays.
        Ride(saved: new (string, object)[] { ("CustomSetup", "010"), ("IsCamFirstPerson", 1) });
        Assert.Equal(RiderModel.Find("Eye"), Camera.main.transform.parent);
        Assert.False(RiderModel.Find("Head").gameObject.activeSelf || RiderModel.Find("Hat1").gameObject.activeSelf || RiderModel.Find("ChestNewJacket1").gameObject.activeSelf);
        Assert.True(RiderModel.Find("ChestNewShirt1").gameObject.activeSelf);
    }

    [Fact]
    public void RidingSpeedsUpTurnsAndBrakes()
    {
        Host host = Ride();
        host.Do("hold UpArrow 1");
        float speed = Rider.Speed;
        Assert.True(speed > 4 && Rider.transform.position.z > 2);
        host.Do("hold UpArrow 0.5");
        Assert.True(Rider.Speed > speed);
        host.Do("hold LeftArrow 0.5");
        float heading = Rider.transform.eulerAngles.y;
        // A yaw of 300 to 350 degrees is a left turn from the spawn heading of 0.
        Assert.True(heading > 300 && heading < 350);
        host.Do("hold DownArrow 0.4");
        Assert.True(Rider.Speed < 0.5f);
    }

    [Fact]
    public void TopSpeedIsKeptOnFlatGround()
    {
        Host host = Ride();
        // Facing 180 turns away from the ramp ahead of the spawn, leaving four seconds of flat
        // ground for the speed to settle between 15 and the top of 18.
        Rider.transform.rotation = Quaternion.Euler(0, 180, 0);
        host.Do("hold UpArrow 4");
        Assert.True(Rider.Speed > 15 && Rider.Speed <= 18, "speed " + Rider.Speed);
    }

    [Fact]
    public void AWallAheadTurnsTheRiderAroundOrThrowsItWhenFast()
    {
        Host host = Ride();
        // Placed at the wall near x = −57 and facing it, a slow rider is turned round to face
        // about 90 degrees.
        Rider.transform.position = new Vector3(-57, 0.64f, 0);
        Rider.transform.rotation = Quaternion.Euler(0, 270, 0);
        host.Do("hold UpArrow 0.5");
        Assert.False(RagDoll);
        Assert.True(Rider.transform.eulerAngles.y < 100 && Rider.transform.eulerAngles.y > 80);
        Rider.transform.position = new Vector3(-57, 0.64f, 10);
        Rider.transform.rotation = Quaternion.Euler(0, 270, 0);
        // At speed 16 the same wall throws the rider instead.
        Rider.Speed = 16;
        host.Do("wait 0.2");
        Assert.True(RagDoll);
    }
}

public class TrickTests
{
    static int HudPoints => int.Parse(Engine.Screen.First(i => i.Kind == "Label" && i.Rect.x == 512 && i.Rect.y == 0).Text);

    /// <summary>
    /// Samples 90 frames and keeps the highest y reached.
    /// </summary>
    static float Peak(Host host)
    {
        float top = 0;
        for (int i = 0; i < 90; i++)
        {
            host.Frames(1);
            top = System.Math.Max(top, Rider.transform.position.y);
        }
        return top;
    }

    [Fact]
    public void AChargedJumpGoesHigherThanATap()
    {
        Host host = Ride();
        string output = host.Do("hold UpArrow 1", "press Space");
        Assert.Contains("[sound] jump", output);
        float tap = Peak(host);
        host.Do("wait 1");
        Jump(host);
        float charged = Peak(host);
        // A tap must clear 0.8, and a half-second charge must go at least 0.5 higher.
        Assert.True(tap > 0.8f && charged > tap + 0.5f, $"tap {tap} charged {charged}");
    }

    [Fact]
    public void AHeldTrickShowsItsNameAndPointsAndACleanLandingBanksThem()
    {
        Host host = Ride();
        Jump(host);
        host.Do("down Alpha1", "wait 0.4");
        // Alpha1 holds the first trick slot, Indy, whose points build while it is held.
        Assert.Equal("Indy", Rider.TrickStateNames[0]);
        Assert.True(Shows("Indy"));
        string points = Rider.PointsLabel.GetComponent<GUIText>().text;
        Assert.True(int.Parse(points) > 100);
        string output = host.Do("up Alpha1", "wait 1");
        Assert.Contains("[sound] land", output);
        Assert.False(RagDoll);
        Assert.True(HudPoints > 100);
    }

    [Fact]
    public void ASpinCountsHalfTurnsOf100Points()
    {
        Host host = Ride();
        Jump(host);
        // Just over half a second of turning makes a half spin, 180, worth 100 points.
        host.Do("hold RightArrow 0.55");
        Assert.True(ShowsPart("180"));
        Assert.Equal("100", Rider.PointsLabel.GetComponent<GUIText>().text);
        host.Do("wait 1.5");
        Assert.Equal(100, HudPoints);
        Assert.False(RagDoll);
    }

    [Fact]
    public void ASaltoIsAFlipOf250Points()
    {
        Host host = Ride();
        Jump(host);
        // Y starts a flip worth 250.
        host.Do("down Y", "wait 0.1", "up Y");
        Assert.True(Shows("Flip "));
        Assert.Equal("250", Rider.PointsLabel.GetComponent<GUIText>().text);
        host.Do("wait 1.5");
        Assert.Equal(250, HudPoints);
        Assert.False(RagDoll);
    }

    [Fact]
    public void LandingWithATrickHeldThrowsTheRiderAsARagdoll()
    {
        Host host = Ride();
        Jump(host);
        // Alpha3 held through the landing throws the rider: the model hides, and a ragdoll lies
        // within 3 units of the body.
        host.Do("down Alpha3", "wait 1.3");
        Assert.True(RagDoll);
        Assert.False(RiderModel.gameObject.activeInHierarchy);
        Assert.True(Rider.Grounded);
        Assert.True(Vector3.Distance(GameObject.Find("RagDollPfb(Clone)").transform.Find("rig/root/ORG-hips").position, Rider.transform.position) < 3);
        // About 1.5 seconds later the ragdoll is removed and the model sits up, and the run's
        // points are lost.
        host.Do("wait 1.5");
        Assert.False(RagDoll);
        Assert.True(RiderModel.gameObject.activeInHierarchy);
        Assert.Equal("SitIdle", RiderModel.GetComponent<Animator>().CurrentState);
        host.Do("up Alpha3", "hold UpArrow 0.5");
        Assert.False(RagDoll);
        Assert.True(Rider.Grounded && Rider.Speed > 2);
        Assert.Equal(0, HudPoints);
    }
}
