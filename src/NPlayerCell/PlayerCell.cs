using NCell;

namespace NPlayerCell
{
    /// <summary>
    /// The player's cell: carries the cure that it takes from cured walls to diseased cells.
    /// </summary>
    public class PlayerCell : Cell
    {
        public int cure;

        public void addCure(int amount)
        {
            cure += amount;
        }
    }
}
