/// <summary>
/// Sends the Behavior tick and apply calls on to a StateMachine's Enter and Pause.
/// </summary>
class ForwardingScene : Behavior {
    private StateMachine stateMachine;
    public ForwardingScene(StateMachine machine)
    {
        stateMachine = machine;
    }
    protected override void OnTick()
    {
        stateMachine.Enter();
    }
    protected override void OnApply()
    {
        stateMachine.Pause();
    }
}
