/// <summary>
/// The states of a Musketeer follower, passed to Musketeer.ChangeState as ints.
/// </summary>
public enum aiMusketeerState
{
    PassiveFollow,
    MoveToPos
}
