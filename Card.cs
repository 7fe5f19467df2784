/*
 * Holds a card number together with its sparring flag, count and points. It also decides, from a
 * set of players, whether a sparring match may start.
 */
using UnityEngine;

public class Card
{
    private string _number = string.Empty;
    private bool _isSparringCard;
    private int _sparringTimes;
    private int _sparringPoint;

    public Card(string cardNumber, bool isSparringCard = false, int sparringTimes = 0, int sparringPoint = 0)
    {
        _number = cardNumber;
        _isSparringCard = isSparringCard;
        _sparringTimes = sparringTimes;
        _sparringPoint = sparringPoint;
    }

    public string number
    {
        get { return _number; }
        set { _number = value; }
    }

    public bool isSparringCard
    {
        get { return _isSparringCard; }
        set { _isSparringCard = value; }
    }

    public int sparringTimes
    {
        get { return _sparringTimes; }
        set { _sparringTimes = value; }
    }

    public int sparringPoint
    {
        get { return _sparringPoint; }
        set { _sparringPoint = value; }
    }

    /// <summary>
    /// Returns false for exactly one player, or when any non-null player holds a sparring card.
    /// Null players and null cards are skipped, and an empty array returns true.
    /// </summary>
    public static bool CanSparring(PlayerObject[] Players)
    {
        if (Players.Length == 1) return false;

        foreach (PlayerObject player in Players)
        {
            if (player != null && player.card != null && player.card.isSparringCard)
                return false;
        }

        return true;
    }
}
