namespace NAIPersonalityFSM
{
    /// <summary>
    /// A harmless cell's personality.
    /// </summary>
    public class AIBasic : AIPersonalityFSM
    {
    }
}
