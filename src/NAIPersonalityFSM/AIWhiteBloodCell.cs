namespace NAIPersonalityFSM
{
    /// <summary>
    /// A white blood cell's personality: an enemy.
    /// </summary>
    public class AIWhiteBloodCell : AIPersonalityFSM
    {
    }
}
