namespace NNonPlayerCell.NNonDiseaseCell
{
    /// <summary>
    /// A cell without disease.
    /// </summary>
    public class NonDiseaseCell : NonPlayerCell
    {
    }
}
