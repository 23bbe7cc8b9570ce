/*
 * Holds one high-score record: a name, the highest multiplier, kills, score, a human flag and a
 * character number, all set once by the constructor.
 */
using UnityEngine;

public class HighScoreEntry
{
    public string name;
    public int highestMulti;
    public int kills;
    public int score;
    bool fromHuman;
    public int character;

    public HighScoreEntry(string _name, int _highestMulti, int _kills, int _score, bool _fromHuman, int _character)
    {
        name = _name;
        highestMulti = _highestMulti;
        kills = _kills;
        score = _score;
        fromHuman = _fromHuman;
        character = _character;
    }

}
