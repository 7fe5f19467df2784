/// <summary>
/// The winning lines of the Tic-Tac-Toe board, in the order gameTicTacToe.getGameOverLine counts
/// them (less one): the three rows, the three columns, the two diagonals.
/// </summary>
public class TicTicTacSystem
{
    public enum allLine
    {
        Left_L1, Left_L2, Left_L3,
        Right_L1, Right_L2, Right_L3,
        Cross_L1, Cross_L2
    }
}
