using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FreedomEngineTests
{
    /// <summary>
    /// The BoxCollider goes on before PlayerMotor, which reads it on each fixed step. Player.Start
    /// builds the state machine on the first Run frame.
    /// </summary>
    static Player MakePlayer(float x, float y)
    {
        GameObject gameObject = new GameObject("Player");
        gameObject.transform.position = new Vector3(x, y, 0);
        gameObject.AddComponent<BoxCollider>();
        gameObject.AddComponent<PlayerMotor>();
        return gameObject.AddComponent<Player>();
    }

    [Fact]
    public void SpikeHurtsAPlayerOnItsTopSideOnly()
    {
        Player onTop = null, beside = null;
        // The spike's box spans -0.5 to 0.5. onTop meets its top face at y 0.5, and beside meets
        // its right face at x 0.5 while spanning y -0.2 to 0.8. Bounds.Intersects counts both
        // touches.
        Host.Play(("Spikes", () =>
        {
            GameObject spike = new GameObject("Spike");
            spike.AddComponent<BoxCollider>();
            spike.AddComponent<Spike>();
            onTop = MakePlayer(0, 1);
            beside = MakePlayer(1, 0.3f);
        }));
        int normal = new NormalPlayerState().animationID, hurt = new HurtPlayerState().animationID;

        // Three frames hold three fixed steps, one each in frames 0, 1 and 2. At hurtSpeed 5, a
        // knock moves 0.1 per step, so y above 1.1 needs more than one step of it.
        Host.Run(3);
        Assert.Equal(hurt, onTop.stateMachine.stateId);
        Assert.True(onTop.transform.position.y > 1.1f);
        Assert.Equal(normal, beside.stateMachine.stateId);
        Assert.Equal(1, beside.transform.position.x);

        // Sixty more frames are one second, past the 0.5 s hurtTime.
        Host.Run(60);
        Assert.Equal(normal, onTop.stateMachine.stateId);
    }

    /// <summary>
    /// The shared machine lets Enter record stateId, which shows the new state's animationID is
    /// already current when Enter runs.
    /// </summary>
    class Probe : PlayerState
    {
        public static PlayerStateMachine machine;
        public static readonly List<string> calls = new List<string>();
        readonly string label;

        public Probe(string label) { this.label = label; }

        public override int animationID => 1;
        public override void Enter(Player player) => calls.Add($"enter {label} as {machine.stateId}");
        public override void Exit(Player player) => calls.Add("exit " + label);
        public override void Step(Player player, float deltaTime) => calls.Add("step " + label);
    }

    class OtherProbe : Probe
    {
        public OtherProbe(string label) : base(label) { }

        public override int animationID => 2;
    }

    [Fact]
    public void StateMachineChangesOnlyToAddedStatesExitingFirst()
    {
        PlayerStateMachine machine = Probe.machine = new PlayerStateMachine(null);
        Probe.calls.Clear();
        // Updating with no current state must do nothing. A null player is enough because the
        // probes never use it.
        machine.UpdateState(0.1f);
        machine.AddState(new Probe("first"));
        machine.AddState(new Probe("second of its type"));
        machine.ChangeState<OtherProbe>();
        Assert.Empty(Probe.calls);

        machine.ChangeState<Probe>();
        machine.AddState(new OtherProbe("other"));
        machine.ChangeState<OtherProbe>();
        machine.UpdateState(0.1f);
        Assert.Equal(new[] { "enter first as 1", "exit first", "enter other as 2", "step other" }, Probe.calls);
    }
}
