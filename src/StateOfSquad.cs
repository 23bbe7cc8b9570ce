/// <summary>
/// Orders MusketeerSquad gives through Enemy_Musketeer.SetState, so each value is the musketeer
/// state it starts: at the gun it aims and fires (1), at the load position it reloads (2), and a
/// lone survivor attacks by aiming (1).
/// </summary>
public enum StateOfSquad
{
    GoToGun = 1,
    GoToLoad = 2,
    Attack = 1
}
