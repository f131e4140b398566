/// <summary>
/// Sends the Behavior tick and apply calls on to a StateMachine's Update and Draw.
/// </summary>
class ForwardingScene : Behavior {
    private StateMachine stateMachine;
    public ForwardingScene(StateMachine machine)
    {
        stateMachine = machine;
    }
    protected override void OnTick()
    {
        stateMachine.Update();
    }
    protected override void OnApply()
    {
        stateMachine.Draw();
    }
}
