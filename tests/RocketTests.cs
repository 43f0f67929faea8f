/*
 * Loads level 2 through SceneTest, which resets the engine and the static RocketSoldierAI fields
 * before each test, and checks the rocket soldiers' side of the game. The soldiers share a static
 * table of twelve deck spots and a static isRocketFire flag, so the tests read and set these
 * directly. One test covers the whole attack cycle: taking a spot, walking, launching a rocket
 * copy and firing again after ten seconds. Others cover spot choice, launches that must not
 * happen, and the camera shake.
 */
using UnityEngine;
using Xunit;

public class RocketTests : SceneTest
{
    /// <summary>
    /// Unity objects compare as false once gone, so this works as an "any copy left" check.
    /// </summary>
    static GameObject Rocket => GameObject.Find("Rocket(Clone)");
    /// <summary>
    /// Spot numbers are 1-based, matching tags tagESP1 to tagESP12.
    /// </summary>
    static Vector3 Spot(int i) => GameObject.FindGameObjectWithTag("tagESP" + i).transform.position;

    [Fact]
    public void RocketSoldiersTakeDeckSpotsAndFireAtOnceAndEveryTenSeconds()
    {
        Start(2);
        // The second load shows that the first load's spots were released, not kept.
        Start(2);
        var soldier = GameObject.Find("RocketSoldier1");
        var ai = soldier.GetComponent<RocketSoldierAI>();
        var animation = soldier.GetComponent<Animation>();
        Assert.Contains(ai.locationOnDeck, Enumerable.Range(1, 12).Select(Spot));
        // Each soldier keeps its own spot, and those of the level's first start were freed with it.
        Assert.NotEqual(ai.locationOnDeck, GameObject.Find("RocketSoldier2").GetComponent<RocketSoldierAI>().locationOnDeck);
        // Twelve spots minus the two held by the soldiers leaves 10 vacant.
        Assert.Equal(10, RocketSoldierAI.islocationVacantOnDeck.Count(vacant => vacant));
        GameObject.FindGameObjectWithTag("tagMyFPS").tag = "Untagged";

        // Until checks once per frame at 60 frames per second, so this allows at most 120 frames.
        Assert.True(Until(() => animation.IsPlaying("attack"), 2));
        Assert.True(Vector3.Distance(soldier.transform.position, ai.locationOnDeck) <= ai.attackDist);
        Assert.Equal(2, Count("Sound footstep"));
        var toPlayer = Quaternion.LookRotation(GameObject.Find("Capsule").transform.position - soldier.transform.position);
        Assert.Equal(toPlayer.eulerAngles.y, soldier.transform.eulerAngles.y, 2);
        var launch = ai.rocketPostion.transform.position;
        // Both soldiers can have rockets in flight, so the copy nearest this soldier's launch
        // point is taken.
        var rocket = Engine.Objects.Where(o => o.name == "Rocket(Clone)").MinBy(o => Vector3.Distance(o.transform.position, launch)).rigidbody;
        Assert.True(Vector3.Distance(rocket.position, launch) < 0.01f);
        var template = GameObject.Find("Rocket").rigidbody;
        Assert.Equal((2, false, 0.3f), (template.mass, template.useGravity, template.GetComponent<TrailRenderer>().time));
        Engine.Frame();
        // The template has gravity off, so after one frame the horizontal speed, sqrt(vx² + vz²),
        // rounds to 4.17 and the vertical speed to 0.83.
        Assert.Equal((4.17f, 0.83f), (MathF.Round(MathF.Sqrt(rocket.velocity.x * rocket.velocity.x + rocket.velocity.z * rocket.velocity.z), 2), MathF.Round(rocket.velocity.y, 2)));

        // The copy is still there at 1.8 s and gone by 2.1 s, and the shared fire flag is cleared
        // by then.
        Engine.Run(1.8f);
        Assert.True(rocket);
        Engine.Run(0.3f);
        Assert.False(rocket);
        Assert.False(RocketSoldierAI.isRocketFire);
        // About 9.9 s after the launch the soldier is not attacking yet, but it starts within the
        // next 0.2 s.
        Engine.Run(7.8f);
        Assert.False(animation.IsPlaying("attack"));
        Assert.True(Until(() => animation.IsPlaying("attack"), 0.2f));
    }

    [Fact]
    public void SpotsAreChosenAmongTheVacantOnes()
    {
        Start(2);
        var ai = GameObject.Find("RocketSoldier1").GetComponent<RocketSoldierAI>();
        RocketSoldierAI.islocationVacantOnDeck = new bool[12];
        // With no spot marked vacant, the result is spot 1.
        Assert.Equal(Spot(1), ai.GetRandomStandingLocationOnDeck());

        RocketSoldierAI.islocationVacantOnDeck[6] = true;
        // Index 6 maps to spot 7, and choosing it marks it as taken.
        Assert.Equal(Spot(7), ai.GetRandomStandingLocationOnDeck());
        Assert.DoesNotContain(true, RocketSoldierAI.islocationVacantOnDeck);

        (RocketSoldierAI.islocationVacantOnDeck[2], RocketSoldierAI.islocationVacantOnDeck[9]) = (true, true);
        // With two vacant spots, one is taken, and the next call gets the other.
        var chosen = ai.GetRandomStandingLocationOnDeck();
        Assert.Contains(chosen, new[] { Spot(3), Spot(10) });
        Assert.Single(RocketSoldierAI.islocationVacantOnDeck, true);
        Assert.NotEqual(chosen, ai.GetRandomStandingLocationOnDeck());
    }

    [Fact]
    public void NoCopyIsLaunchedWithoutARigidbodyOrByADyingSoldier()
    {
        Start(2);
        var ai = GameObject.Find("RocketSoldier1").GetComponent<RocketSoldierAI>();
        Engine.Run(3);
        // Removing every rigidbody from the template makes Anim launch nothing.
        foreach (var body in GameObject.Find("Rocket").GetComponentsInChildren<Rigidbody>())
            UnityEngine.Object.Destroy(body);
        ai.Anim();
        Assert.False(Rocket);

        // A dying soldier clears the shared fire flag without launching.
        ai.GetComponent<Animation>().Play("MRG_Daying_squat");
        RocketSoldierAI.isRocketFire = true;
        ai.Anim();
        Assert.False(RocketSoldierAI.isRocketFire);
        Assert.False(Rocket);
    }

    [Fact]
    public void ARocketHittingTheHelicopterShakesTheCameraThenItIsPutBack()
    {
        Start(2);
        // Leaving one soldier active means only one rocket can cause the shake.
        GameObject.Find("RocketSoldier2").active = false;
        var camera = GameObject.Find("Main Camera").transform;
        var home = camera.localPosition;
        Assert.True(Until(() => Count("Shake Camera") == 1, 3));

        Engine.Run(0.1f);
        Assert.NotEqual(home, camera.localPosition);
        // The shake moves the camera only along x, by at most 0.3.
        Assert.True(MathF.Abs(camera.localPosition.x) <= 0.3f && camera.localPosition.y == home.y);

        // The shake happens once, and the camera returns exactly to its starting local position.
        Engine.Run(1);
        Assert.Equal(1, Count("Shake Camera"));
        Assert.Contains("Back to orignal position", output.ToString());
        Assert.Equal(home, camera.localPosition);
        Assert.Equal(new Vector3(-0.0170173f, 1.294332f, -0.1130926f), GameObject.Find("heliInterier").transform.localPosition);
    }
}
