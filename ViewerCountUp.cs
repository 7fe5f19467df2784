/*
 * Shows a count-up game: five round slots with labels and totals, the total score, PPD and
 * predicted score, player score boxes, a row of darts with one whirling, and a 2v2 team layout.
 * Awake fills the slots with round labels and no scores. Start sets the title, resets the round to
 * 1 and makes the first dart whirl. SetScoreStatus repaints the slots from a flat score array,
 * which SetRoundScoresText reads three entries per slot. The round number is kept only in the text
 * of txtRound, which roundCount both writes and parses.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;

	public class ViewerCountUp : ViewerBase
	{
		// 盤面分數GameObject，包含圖片與文字
		public Transform	roundScores;
		[SerializeField]
		private Text		txtPPD;
		[SerializeField]
		private Text		predictText;
		[SerializeField]
		private Text		gameTitleText;
		// 盤面分數文字
		[SerializeField]
		private Text[]		roundScoresText;
		// 總分數Text
		[SerializeField]
		private Text		mainScore;
		[SerializeField]
		private GameObject team2V2Obj;
		//=== 玩家名字與Icon ======================================================
		public Text		    txtPlayerName;          // 玩家名稱
        Dictionary<int, Texture> spriteDatas;       // 使用者存放圖像的集合
        public GameObject   playerCover;

		/// <summary>
		/// Marks a dart that has no score yet. Totals count it as 0.
		/// </summary>
		private int none = -1;

		/// <summary>
		/// 取得及設定當前回合數
		/// </summary>
		public int		roundCount
		{
			// The setter writes just the number, which is read back as it is.
			get{ return int.Parse(txtRound.text); }
			// The value is shown as given, with no one added as SetTxtRound adds. The getter's
			// int.Parse throws if the text is not a whole number.
			set{ txtRound.text = string.Concat(value, string.Empty); }
		}

		/// <summary>
		/// 設定回合數
		/// </summary>
		public override void SetTxtRound( int current )
		{
			// Does nothing when txtRound is unset. current is zero-based, so 0 shows as "1".
			if ( txtRound )
			{
				txtRound.text = (current + 1).ToString();
			}
		}

		/// <summary>
		/// 設定圖框玩家圖像
		/// </summary>
		/// <param name="texture">傳入圖像</param>
		/// <param name="playerId">玩家編號，從 0 順序累加</param>
        public void	 SetPlayerFrameIcon(Texture2D texture, int playerId, PlayerObject playData = null)
        {
            // Any failure is swallowed and the icon stays as it was, for example when scoreBox has
            // no child at playerId or that child has no Icon RawImage.
            try
            {
                RawImage icon = scoreBox.GetChild(playerId).Find("Icon").GetComponent<RawImage>();
                
                    icon.texture = texture;
 
            }
            catch
            {
            }
        }

        // 關掉通通的PPD tip
        public void ClosePPDTip()
        {
            // Both texts are hidden with a fully transparent colour rather than deactivated.
            // GameObject.Find only finds active objects, so repeated calls still work.
            GameObject.Find("PPD").GetComponent<Text>().color = new Color(0, 0, 0, 0);
            GameObject.Find("PPD/TxtPPD").GetComponent<Text>().color = new Color(0, 0, 0, 0);
          
        }

        // 換玩家UI
        // 很蠢
        public void ChangeRoundTipPosition()
        {
            GameObject.Find("Round").GetComponent<RectTransform>().anchoredPosition = new Vector2(-850f, 255f);
            GameObject.Find("Round/NowRound").GetComponent<RectTransform>().anchoredPosition = new Vector2(156f, -3f);
            GameObject.Find("Round/MaxRound").GetComponent<RectTransform>().anchoredPosition = new Vector2(258f, -15f);
        }


		protected override void Awake(){
			base.Awake();
			roundCount = 1;

			// 初始化盤面上分數方塊（玩家無關）
			int[] roundNames = new int[5];
			// Team mode labels the slots 1, 3, 5, 7, 9, and other modes label them 1 to 5.
			if(Game.IsTeam)
			{
				roundNames = new int[]{ 1, 3, 5, 7, 9 };			
			}
			else
			{
				roundNames = new int[]{ 1, 2, 3, 4, 5 };
			}
			
            // Fifteen entries give three per slot for five slots, all none. Every slot starts
            // blank except round 1, which shows "0".
            int[] roundScores = new int[] { none, none, none, none, none, none, none, none, none, none, none, none, none, none, none };

			SetScoreStatus(0, roundNames, roundScores);

			playerIcon.sprite = null;
		}

		protected override void Start()
		{
			base.Start();
			SetGameTitle();	
			roundCount = 1;
			// The first dart whirls, and every other dart keeps its image shown.
			dartsCount = 0;
		}

		/// <summary>
		/// 設定玩家記分區塊的得分狀態與當前盤面
		/// </summary>
		/// <param name="p_currentRound">當前 Round</param>
		/// <param name="roundName">各盤面顯示的回合數</param>
		/// <param name="score">各鏢得分；每回合 3 鏢</param>
		public void	SetScoreStatus(int p_currentRound, int[] roundName, params int[] score )
		{
			// score needs three entries per slot in roundName.
			for( int i = 0; i < roundName.Length; i++ )
			{
				// Slots for rounds past Game.MaxRound get an empty label but still have their
				// score written. Other labels are red for the current round, gray for past rounds
				// and white for later ones. In team mode with p_currentRound 2, R3 is red, R1 is
				// gray and R5 to R9 are white.
				if(roundName[i] > Game.MaxRound)
				{
					SetRoundScoresText(i, p_currentRound, roundName, score);
					this.roundScores.GetChild(i).GetComponent<Text>().text = string.Empty;

				}
				else
				{
					Color bgColor = Color.white;
					if(p_currentRound + 1 == roundName[i])
					{
						bgColor = Color.red;
					}
					else if(p_currentRound+1 > roundName[i])
					{
						bgColor = Color.gray;
					}
					else
					{
						bgColor = Color.white;
					}

					this.roundScores.GetChild(i).GetComponent<Text>().text = "R" + roundName[i];

					this.roundScores.GetChild(i).GetComponent<Text>().color = bgColor;

					SetRoundScoresText(i, p_currentRound, roundName, score);

				}
			}
		}

		/// <summary>
		/// 設定盤面分數Text
		/// </summary>
		/// <param name="i"></param>
		/// <param name="p_currentRound"></param>
		/// <param name="roundName"></param>
		/// <param name="score"></param>
		private void	SetRoundScoresText(int i, int p_currentRound, int[] roundName, params int[] score )
		{
			// Slot i reads score[3i] to score[3i+2]. If the first entry is -1, the current round
			// shows "0" and any other round shows nothing. Slot 1 holding 20, -1, 5 shows 25.
			if(score[(i*3)] == -1 && roundName[i] == p_currentRound + 1)
			{
				roundScoresText[i].text = "0";
			}
			else if(score[(i*3)] == -1)
			{
				roundScoresText[i].text = string.Empty;
			}
			else
			{
				int[] playerScore = new int[3];
				playerScore[0] = (score[(i * 3)] == none) ? 0 : score[(i * 3)];
				playerScore[1] = (score[(i * 3) + 1] == none) ? 0 : score[(i * 3) + 1];
				playerScore[2] = (score[(i * 3) + 2] == none) ? 0 : score[(i * 3) + 2];

				roundScoresText[i].text = (playerScore[0] + playerScore[1] + playerScore[2]).ToString();
			}
		}

		/// <summary>
		/// 設定當前回合數
		/// </summary>
		public void	SetNowRound(int round)
		{
			// round is written as given, with no one added.
			roundCount = round;
			UpdateRoundLamps(round);
		}

		private void UpdateRoundLamps(int round)
		{
		}

		protected override void OnChangePlayerIcon(int playerId, PlayerObject playData = null)
		{
			// playData must be non-null here, because its name is read without a check.
			txtPlayerName.text 	= playData.name;
		}

		/// <summary>
		/// 取得盤面半徑
		/// </summary>
		protected override float GetPlateRadius()
		{
			return 460f;
		}

		/// <summary>
		/// 取得 Bull 中心座標
		/// </summary>
		protected override Vector2 GetBullPointPosition()
		{
			return new Vector2( 249f, 1327f );
		}

		public override void HitArrowReset(int p_currentArrow)
		{
			OnArrowHit(p_currentArrow, new Vector2(0f, 0f), 0);
		}

		protected override void OnArrowHit(int p_currentArrow, Vector2 position, int area = 0)
		{
		}

        // 設定總分數
		public void	ChangeScore( int p_score )
		{
			mainScore.text = p_score.ToString();
		}

		//====================================================
		// 設定記分區塊分數顯示
		public override void SetScoreBoxScores( params int[] score )
		{
			// Stops at whichever of score or boxs is shorter. Child 3 of each box holds its score
			// text.
			for(int i = 0; i < score.Length && i < boxs.Length; i++)
			{
				boxs[i].transform.GetChild(3).GetComponent<Text>().text = score[i].ToString();
			}
		}

		//====================================================
		// 4人
		// 設定記分區塊分數顯示
		public override void SetScoreBoxScores( int whichBox, int score )
		{
			if( whichBox < boxs.Length )
			{
				boxs[whichBox].transform.GetChild(3).GetComponent<Text>().text = score.ToString();
			}
		}

		/// <summary>
		/// 設定記分區塊玩家暱稱顯示
		/// </summary>
		public override void SetScoreBoxNames( int whichBox, string name )
		{
			if( whichBox < boxs.Length )
			{
				boxs[whichBox].transform.GetChild(2).GetComponent<Text>().text = name;
			}
		}

        /// <summary>
        /// 記分區塊玩家狀態顯示
        /// </summary>
		public override void SelectScoreBox( int whichBox )
		{
			// In team mode the chosen box's name and score (children 2 and 3) turn white and every
			// other box's turn gray. Otherwise child 4 is shown on every box except the chosen
			// one.
			if( whichBox < boxs.Length)
            {   
				foreach( Image box in boxs )
				{
					if( Game.IsTeam )
                    {
						if( box == boxs[ whichBox ] )
						{
							box.transform.GetChild(2).GetComponent<Text>().color = Color.white;
							box.transform.GetChild(3).GetComponent<Text>().color = Color.white;
						}else{
							box.transform.GetChild(2).GetComponent<Text>().color = Color.gray;
							box.transform.GetChild(3).GetComponent<Text>().color = Color.gray;
						}
					}else {
						if( box == boxs[ whichBox ] )
                        {
							box.transform.GetChild(4).gameObject.SetActive(false);
						}else{
							box.transform.GetChild(4).gameObject.SetActive(true);
						}

					}
				}
			}
		}

		/// <summary>
		/// 設置PPDText；
		/// </summary>
		public void SetPPDText(double p_PPD)
		{
			// The "#.##" format rounds to two decimals with no trailing or leading zeros: 12.345
			// shows "12.35" and 0.5 shows ".5".
			txtPPD.text = p_PPD.ToString("#.##");
		}

		/// <summary>
		/// 設置預估 text
		/// </summary>
		public void SetPredictText(int p_predict)
		{
			predictText.text = p_predict.ToString();
		}

		private void SetGameTitle()
		{
			gameTitleText.text = Game.Type.ToString();
		}

		// === 展示飛鏢動畫 ===
		public override int dartsCount
		{
			get
			{
				// Counts darts from the first up to the first inactive one: active, active,
				// inactive, active gives 2. On an exception the message is printed and the count
				// so far is returned.
				int current = 0;
                try
                {
                    for (; current < darts.childCount; current++)
                    {
                        if (!darts.GetChild(current).gameObject.activeSelf)
                        {
                            break;
                        }
                    }
                }
                catch(System.Exception e )
                {
                    print(e.Message);
                }

				return current;
			}
			set
			{
				// Only each dart's image and whirl change, not its active state, so the getter
				// does not read this value back. With value 1, dart 0 hides its image, dart 1
				// whirls, and later darts show their image and stay still.
				for( int i = 0; i < MAXDARTS; i++ )
                {
                    try
                    {
                        // Darts after the current index keep their image shown and stop whirling.
                        // The dart at the index whirls, and thrown darts hide it for their text.
                        if (value < i)
                        {
                            darts.GetChild(i).GetChild(0).GetComponent<Image>().enabled = true;
                            darts.GetChild(i).GetComponent<DartWhirl>().StopWhirling();
                        }
                        else if (value == i)
                        {
                            darts.GetChild(i).GetChild(0).GetComponent<Image>().enabled = true;
                            darts.GetChild(i).GetComponent<DartWhirl>().StartWhirling();
                        }
                        else
                        {
                            darts.GetChild(i).GetChild(0).GetComponent<Image>().enabled = false;
                            darts.GetChild(i).GetComponent<DartWhirl>().StopWhirling();
                        }
                    }
                    catch (System.Exception e)
                    {

						print(e.Message);
					}
				}
			}
		}

		//=== 2v2 指標位置修改 ===================================
		/// <summary>
		/// 換 2v2 UI
		/// </summary>
		public void ChangeToTeamUI()
		{
			// Shows the team panel, moves the player texts to the team layout, and lights the left
			// team.
			team2V2Obj.SetActive(true);
			ChangePlayerUIPosition();
			ChangeTeamUI(0);
		}
			
		/// <summary>
		/// 改變player UI的位置
		/// </summary>
		void ChangePlayerUIPosition()
		{
			// Boxes 1 to 4 must each have a TxtName under scoreBox, or Find returns null and the
			// call throws.
			scoreBox.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -500f);

			scoreBox.transform.Find("1/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(-175f, 700f);
			scoreBox.transform.Find("2/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(980f, 700f);
			scoreBox.transform.Find("3/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(-1030f, 630f);
			scoreBox.transform.Find("4/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(120f, 630f);

			scoreBox.transform.Find("1/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(400f, 655f);
			scoreBox.transform.Find("2/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(455f, 655f);
		}

		/// <summary>
		/// 改變team左右 = 2 ，換現在隊伍
		/// </summary>
		public void	ChangeTeamUI(int p_team)
		{
			bool _m = false;
			// Team 0 lights the left side and dims the right. Any other value, such as 1, does the
			// opposite.
			if(p_team == 0)_m=true; else _m=false;

			team2V2Obj.transform.Find("Team_Left_On").gameObject.SetActive(_m);
			team2V2Obj.transform.Find("Team_Left_Off").gameObject.SetActive(!_m);

			team2V2Obj.transform.Find("Team_Right_On").gameObject.SetActive(!_m);
			team2V2Obj.transform.Find("Team_Right_Off").gameObject.SetActive(_m);
		}

		//=== 改變飛鏢中文字 ================================
		/// <summary>
		/// 設定飛鏢中的正確文字
		/// </summary>
		/// <param name="p_dart">飛鏢的編號</param>
		/// <param name="p_string">設定段數</param>
        public void SetCurrentDartsText(int p_dart, string p_string)
        {
			// 如果設定Text
			darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().text = p_string;

			// 固定Miss 灰色 , Bull綠色,DBull綠色;
			if(p_string == "Miss")
			{
				darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_MissColor;
			}
			else if(p_string == "Bull")
			{
				darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_BullColor;
			}
			else if(p_string == "DBull")
			{
				darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_DBullColor;
			}
			else if(!string.IsNullOrEmpty(p_string))// 要有值且不能是MIss;
            {
                // Any other non-empty text must contain a lowercase x, because the second part of
                // the split is read. Spaces are removed, and "1", "2" or "3" picks the single,
                // double or triple colour: "20x3" gives "3", the triple colour. Any other part, or
                // empty text, keeps the previous colour.
                string name1 = Regex.Split(p_string, "x")[1];
				// 減掉空白
				name1 = name1.Replace(" ", string.Empty);

				if(name1 == "1")
				{
					darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_SingleColor;
				}
				else if(name1 == "2")
				{
					darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_DoubleColor;
				}
				else if(name1 == "3")
				{
					darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_TripleColor;
				}
			}
		}
	}
