/// <summary>
/// Remembers the cards seated for a game, so that a rematch logs the same members in again at the
/// card login.
/// </summary>
public class RematchPlugin
{
    private static RematchPlugin s_instance;

    /// <summary>
    /// With this off, the card login never seats the saved cards.
    /// </summary>
    public bool enabledFeature = true;

    private bool m_isRematch = false;
    /// <summary>
    /// One card per seat; null is a guest.
    /// </summary>
    private string[] m_savedCards = new string[0];

    public static RematchPlugin GetInstance()
    {
        if (s_instance == null)
        {
            s_instance = new RematchPlugin();
        }
        return s_instance;
    }

    public void SetIsRematch(bool p_isRematch)
    {
        m_isRematch = p_isRematch;
    }

    public bool GetIsRematch()
    {
        return m_isRematch;
    }

    public void SavePlayerCards(string[] p_cards)
    {
        m_savedCards = (string[])p_cards.Clone();
    }

    public string[] GetSavedPlayerCards()
    {
        return (string[])m_savedCards.Clone();
    }
}
