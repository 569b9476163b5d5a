using NCell;

namespace NVirus
{
    /// <summary>
    /// An enemy cell.
    /// </summary>
    public class Virus : Cell
    {
    }
}
