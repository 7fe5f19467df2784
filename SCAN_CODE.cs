/// <summary>
/// Board hit codes: segments from 1, the bulls 81 (single) and 82 (double).
/// </summary>
public enum SCAN_CODE
{
    boardVecterX2 = 1,
    fiftyScoreArea = 81,
    oneHundredScoreArea = 82
}
