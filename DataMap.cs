/*
 * Turns a two-character hit code into a table value, and that value into a pair of numbers.
 * GetCode reads a row letter and a column digit into map. GetScore then splits values 1 to 80 by
 * 20 into a number from 1 to 20 and a remapped group, handling 0, 81 and 82 separately. Both
 * GetScore overloads share this arithmetic and differ only in how 81 picks its second number.
 */
using UnityEngine;

public static class DataMap {
	public static int redScore = 50;

	/// <summary>
	/// Rows are indexed by the letters A to M and columns by the digits 1 to 8. Cells holding -1
	/// make GetCode return -1, just as an invalid code does.
	/// </summary>
	public static int[,] map = new int[13, 8] {
		{64,  -1, 44,  33,  53,  4,  24,  13},
		{67,  -1,  79,  62,  63,  -1,  77,  81},
		{78,  -1,  58,  18,  38,  26,  46,  6},
		{69,  -1,  49,  42,  29,  2,  9,   22},
		{61,  -1,  41,  50,  21,   30,  1,  10},
		{74,  -1,  54,  57,  34,  17,  14,  37},
		{80,  -1,  60,  55,  40,  35,  20,  15},
		{71,  -1,  51,  43,  31,   3,  11,  23},
		{65,  -1,  73,  75,  66,   3,  70,  82},
		{68,  -1,  48,   8,  28,  19,  59,  39},
		{72,  -1,  52,  25,  45,   5,  32,  12},
		{76,  -1,  56,  27,  47,   7,  36,  16},
		{83,  84,  85,  86,  87,  88, -1, -1}
	};

	public static int GetCode(string tmpString)
	{
		int tmpInt = -1;
		if(tmpString.Length == 2)
		{
            int x, y;
            char[] tmpArr = tmpString.ToCharArray();
			// Example: "C3" gives x = 2 and y = 2 and returns map[2, 2] = 58. A string that is not
			// two characters long, or has a letter past M or a digit outside 1 to 8, returns -1.
			x = (int) tmpArr[0] - 65; // "A" = 65
			y = (int) tmpArr[1] - 49; // "1" = 49

			if((x >= 0 && x <= 12) && (y >= 0 && y <= 7))
			{
				tmpInt = map[x, y];
			}
		}

		return tmpInt;
	}

    public static int[] GetScore(int tmpInt)
    {
        // Example: 58 gives 58 % 20 = 18 and 58 / 20 = 2; group 2 then becomes 4, so the result is
        // {18, 4}.
        int[] ScoreType = new int[] { -1, -1 };

        // Values outside 0 to 82, including -1 and the 83 to 88 in map's last row, come back as
        // {value, -1}.
        if (((tmpInt >= 0) && (tmpInt <= 82)))
        {
            switch (tmpInt)
            {
                case 81:
                    ScoreType[0] = 25;

                    // 81 gets second number 1 only when the shared RedScore setting is 25 and no
                    // online game is running. Otherwise it gets 2, like 82.
                    if (GameSettingDatas.GetInstance().RedScore == 25 && !Online.IsOnlineGame)
                        ScoreType[1] = 1;
                    else
                        ScoreType[1] = 2;

                    break;

                case 82:
                    ScoreType[0] = 25;
                    ScoreType[1] = 2;
                    break;

                default:
                    if ((tmpInt == 0))
                    {
                        ScoreType[0] = 0;
                        ScoreType[1] = 0;
                    }
                    else
                    {

                        ScoreType[0] = tmpInt % 20;
                        ScoreType[1] = tmpInt / 20;

                        // A multiple of 20 belongs to the group below it. For example, 40 gives
                        // remainder 0 and quotient 2, corrected to {20, 1} and then mapped to {20,
                        // 3}; 80 ends as {20, 2}.
                        if (ScoreType[0] == 0)
                        {
                            ScoreType[0] = 20;
                            ScoreType[1] = ScoreType[1] - 1;
                        }

                        // Inputs 1 to 80 always leave a group of 0 to 3 here, so every case is
                        // remapped: 0 to 1, 1 to 3, 2 to 4 and 3 to 2.
                        switch (ScoreType[1])
                        {
                            case 0:
                                ScoreType[1] = 1;
                                break;

                            case 1:
                                ScoreType[1] = 3;
                                break;

                            case 2:
                                ScoreType[1] = 4;
                                break;

                            case 3:
                                ScoreType[1] = 2;
                                break;
                        }
                    }
                    break;
            }
        }
        else
        {
            ScoreType[0] = tmpInt;
        }

        return ScoreType;
    }

    public static int[] GetScore(int tmpInt, int bullset)
    {
        int[] ScoreType = new int[] { -1, -1 };

        if (((tmpInt >= 0) && (tmpInt <= 82)))
        {
            switch (tmpInt)
            {
                case 81:
                    ScoreType[0] = 25;
                    ScoreType[1] = 1;         
                    // Here the caller's bullset decides instead of the settings: 1 gives 2, and
                    // any other value gives 1.
                    if(bullset==1)
                    {
                        ScoreType[1] = 2;
                    }
                    break;

                case 82:
                    ScoreType[0] = 25;
                    ScoreType[1] = 2;
                    break;

                default:
                    if ((tmpInt == 0))
                    {
                        ScoreType[0] = 0;
                        ScoreType[1] = 0;
                    }
                    else
                    {

                        ScoreType[0] = tmpInt % 20;
                        ScoreType[1] = tmpInt / 20;

                        if (ScoreType[0] == 0)
                        {
                            ScoreType[0] = 20;
                            ScoreType[1] = ScoreType[1] - 1;
                        }

                        switch (ScoreType[1])
                        {
                            case 0:
                                ScoreType[1] = 1;
                                break;

                            case 1:
                                ScoreType[1] = 3;
                                break;

                            case 2:
                                ScoreType[1] = 4;
                                break;

                            case 3:
                                ScoreType[1] = 2;
                                break;
                        }
                    }
                    break;
            }
        }
        else
        {
            ScoreType[0] = tmpInt;
        }

        return ScoreType;
    }
}
