/// <summary>
/// One set of questions of RocketCoordinateGame: numbers[i] is the digit of port i, qTypes the
/// 1-based question kinds (speech clip and text), answers the three-digit answer of each question.
/// </summary>
[System.Serializable]
public class CoordinateBoard
{
    public string boardName;
    public int[] numbers;
    public int[] qTypes;
    public int[] answers;
}
