/*
 * Loads level 2 and checks the flame soldiers. The enemy fire sound is muted until about 3 s in.
 * The soldiers then walk to PlayerSpot1, lock their rigidbody and spawn short-lived flame copies
 * that lower the static GameManager.MAX_HEALTH each frame. They stay still while dying or paused,
 * and at zero health they idle with the sound muted.
 */
using UnityEngine;
using Xunit;

public class SoldierTests : SceneTest
{
    [Fact]
    public void FlameSoldiersWalkToThePlayerFlameAndTakeHealth()
    {
        Start(2);
        var fire = GameObject.Find("EnemyFireSound").audio;
        var soldier = GameObject.Find("FlameSoldier1");
        var spot = GameObject.Find("PlayerSpot1").transform.position;
        Assert.True(fire.mute);
        // At 3.1 s the walk has begun but no health has been taken yet.
        Engine.Run(3.1f);
        Assert.False(fire.mute);
        Assert.True(soldier.GetComponent<Animation>().IsPlaying("walk"));
        Assert.Equal(100, GameManager.MAX_HEALTH);

        Assert.True(Until(() => GameObject.Find("Flame(Clone)"), 6));
        Assert.True(Vector3.Distance(soldier.transform.position, spot) <= 0.1f);
        Assert.True(soldier.GetComponent<Animation>().IsPlaying("attack"));
        // All constraints are frozen while the soldier attacks in place.
        Assert.Equal(RigidbodyConstraints.FreezeAll, soldier.rigidbody.constraints);
        Engine.Run(0.1f);
        Assert.False(GameObject.Find("Flame(Clone)"));
        var health = GameManager.MAX_HEALTH;
        // One frame of attack takes 0.08 off the health.
        Engine.Frame();
        Assert.Equal(health - 0.08f, GameManager.MAX_HEALTH, 3);
        Assert.True(Until(() => GameObject.Find("Flame(Clone)"), 1.1f));

        // Moving the spot 2 units away releases the constraints.
        GameObject.Find("PlayerSpot1").transform.position = spot + new Vector3(0, 0, -2);
        Engine.Frame();
        Assert.Equal(RigidbodyConstraints.None, soldier.rigidbody.constraints);
    }

    [Fact]
    public void DyingOrPausedSoldiersStopAndAtNoHealthTheyIdleWithTheFireMuted()
    {
        Start(2);
        Engine.Run(3.1f);
        var soldier = GameObject.Find("FlameSoldier1");
        var animation = soldier.GetComponent<Animation>();
        // The clip is added so the dying animation can play.
        animation.AddClip(new AnimationClip { name = "MRG_Daying_squat", length = 2 }, "MRG_Daying_squat");
        animation.Play("MRG_Daying_squat");
        var position = soldier.transform.position;
        Engine.Frame();
        Assert.Equal(position, soldier.transform.position);

        GameManager.isPause = true;
        Engine.Run(1);
        Assert.Equal(position, soldier.transform.position);
        Assert.False(animation.IsPlaying("walk"));

        (GameManager.isPause, GameManager.MAX_HEALTH) = (false, 0);
        // At zero health the soldier idles and mutes the fire sound, even though it is no longer
        // paused.
        Engine.Frame();
        Assert.True(animation.IsPlaying("idle"));
        Assert.False(animation.IsPlaying("walk"));
        Assert.True(GameObject.Find("EnemyFireSound").audio.mute);
        Assert.Equal(position, soldier.transform.position);
    }
}
