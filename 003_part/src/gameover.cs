/*
 * Lays out and animates the player photo strip of the results screen. setPics puts a photo on each
 * seat object, peaple1 to peapleN. playerWin is called with the winner's one-based seat string and
 * the player count. It first spaces the seats with init, then schedules a timeline of iTween
 * tweens: the intro scale and its sound right away, the winner's close-up and return to its seat
 * from three seconds on, and each seat's labels fading in between 3.8 and 4.6 seconds. Tweens
 * naming showOtherHead, gameoversound or scoresound as onstart call those methods on this
 * GameObject by name.
 */
using UnityEngine;

//勝利者介面產生器
[System.Serializable]
public class gameover : MonoBehaviour {

	/// <summary>
	/// Both clips play in turn on this object's single AudioSource, so assigning one replaces the
	/// other.
	/// </summary>
	public AudioClip goverAudio, scoreAudio;

	// Use this for initialization
	public virtual void init (int  c){

		//依座位排列所有玩家大頭
		double widh = 2.4f; 
		double ofs = widh / 2;		
		// pos is the left edge of a row c*2.4 wide centred on zero, and ofs moves to the middle of
		// each slot. For c=3 the seats land at z=-2.4, 0 and 2.4; for c=4 they land at -3.6, -1.2,
		// 1.2 and 3.6.
		double pos = -widh * c / 2;		
		
		
		// Seats are numbered from 1 and only z changes; with c of zero or less nothing moves.
		for ( int i  = 1;i <= c;i++) {
			
			double p = pos + ofs + (widh * (i-1)); 			
			// transform.position returns a copy, so the vector is edited and then written back.
			Vector3 _tmp_0 = GameObject.Find("peaple" + i).transform.position;
			float _tmp_1 = (float)(p);
			_tmp_0.z = _tmp_1;
			GameObject.Find("peaple" + i).transform.position = _tmp_0;
	
		}
	
	}

	/// <summary>
	/// playereIndex is zero-based, so index 0 textures peaple1; only the material's main texture is
	/// copied.
	/// </summary>
	public virtual void setPics ( int playereIndex ,  Material headerMaterial){
		GameObject.Find("peaple"+(playereIndex+1)).GetComponent<Renderer>().material.SetTexture("_MainTex",headerMaterial.mainTexture); 
	}

	public virtual void playerWin ( string playerPosInScene ,  int playerCount){

		// init must run before the winner's position is saved below, so the close-up returns to
		// its laid-out slot.
		init(playerCount);
		
		
		
		// gameoversound fires when this scale begins, almost at once.
		iTween.ScaleTo(
			(GameObject.Find("motion") as GameObject),
			iTween.Hash(
				"x",2.839765,
				"y",1.690337,
				"z",1.774854,
			"time",1.5,
			"delay",0.01,
			"onstart","gameoversound",
			"onstarttarget", this.gameObject));
		
		// The tweens from here with delay 3 start together, after the 1.5 s intro scale has
		// finished.
		iTween.ScaleTo(
			(GameObject.Find("planewinner") as GameObject),
			iTween.Hash(
				"x",2.839765,
				"y",1.690337,
				"z",1.774854,
		"time",1.5,
		"delay",3));
		       
       iTween.FadeTo(
			(GameObject.Find("planewinner") as GameObject),
			iTween.Hash("alpha",0,"time",1.5,"delay",3));  
		
		iTween.MoveTo(
			(GameObject.Find("winner") as GameObject),
			iTween.Hash("z",8.803359,"time",1.5,"delay",3));  
		iTween.MoveTo(
			(GameObject.Find("bluebar") as GameObject),
			iTween.Hash("z",9.768105,"time",1.5,"delay",3));  
		iTween.MoveTo(
			(GameObject.Find("playermod") as GameObject),
			iTween.Hash("z",-8.746,"time",1.5,"delay",3));  
		
		iTween.FadeTo(
			(GameObject.Find("winnerstar") as GameObject),
			iTween.Hash("alpha",0,"time",0.2,"delay",3));  

		(GameObject.Find("peaple" + playerPosInScene).transform).GetComponent<Renderer>().enabled=	true; 

		//公開大頭秀
		 
		GameObject _playerPicObject=GameObject.Find("peaple"+playerPosInScene);
		
		
		// The laid-out position is copied before the object is moved, so the MoveTo below can send
		// it back.
		float[] _nowPosition= new float[] {_playerPicObject.transform.position.x,_playerPicObject.transform.position.y,_playerPicObject.transform.position.z};
		
	    // Each axis is set through a copied Vector3 and written back, placing the winner at a
	    // fixed close-up spot.
	    Vector3 _tmp_2 = _playerPicObject.transform.position;
		float _tmp_3 = (float)(3.748942);
		_tmp_2.x = _tmp_3;
		_playerPicObject.transform.position = _tmp_2;
		
		Vector3 _tmp_4 = _playerPicObject.transform.position;
		float _tmp_5 = (float)(-0.3211501f);
		_tmp_4.y = _tmp_5;
		_playerPicObject.transform.position = _tmp_4;
		
		Vector3 _tmp_6 = _playerPicObject.transform.position;
		float _tmp_7 = (float)(-6.703631e-07f);
		_tmp_6.z = _tmp_7;
		_playerPicObject.transform.position = _tmp_6;
		 
		// The head is shown at scale 0.35 and shrinks to 0.15 over one second from the
		// three-second mark.
		_playerPicObject.transform.localScale = new Vector3(0.35f,0.35f,.35f);

		// scoresound starts with this shrink and replaces gameoversound on the shared AudioSource,
		// which lengthens gameOverSystem's wait.
		iTween.ScaleTo(
			(GameObject.Find("motion") as GameObject),
			iTween.Hash(
				"x",0.15,
				"y",0.15,
				"z",0.15,
			"time",1,
			"delay",3.01,
			"onstart","scoresound",
			"onstarttarget", this.gameObject));
		
		iTween.MoveTo(
			_playerPicObject,
			iTween.Hash(
				"x",_nowPosition[0],
				"y",_nowPosition[1],
				"z",_nowPosition[2],
			"time",1,
			"delay",3));  
		
		
		iTween.ScaleTo(
			_playerPicObject,
			iTween.Hash(
				"x",0.15,
				"y",0.15,
				"z",0.15,
			"time",1,
			"delay",3));
		

		  /*
		   * 
		   * 
		   * 秀出玩家各項成績
		   * 
		   * 
		   */

		 (GameObject.Find("peaple" + playerPosInScene + "player").transform).GetComponent<Renderer>().enabled=	true;
		 (GameObject.Find("peaple" + playerPosInScene + "scoreall").transform).GetComponent<Renderer>().enabled=	true;
		 (GameObject.Find("peaple" + playerPosInScene + "scoreround").transform).GetComponent<Renderer>().enabled=	true;
		 (GameObject.Find("peaple" + playerPosInScene + "bonus").transform).GetComponent<Renderer>().enabled=	true;
		 (GameObject.Find("peaple" + playerPosInScene + "1234").transform).GetComponent<Renderer>().enabled=	true;
		 (GameObject.Find("peaple" + playerPosInScene + "star").transform).GetComponent<Renderer>().enabled=	true;
		 
		  
		 // A 0.01 s fade to zero keeps the just-enabled labels invisible until the per-seat loop
		 // fades them in.
		 iTween.FadeTo(GameObject.Find("peaple" + playerPosInScene + "player"),iTween.Hash("alpha",0,"time",0.01));
		 iTween.FadeTo(GameObject.Find("peaple" + playerPosInScene + "scoreall"),iTween.Hash("alpha",0,"time",0.01));
		 iTween.FadeTo(GameObject.Find("peaple" + playerPosInScene + "scoreround"),iTween.Hash("alpha",0,"time",0.01));
		 iTween.FadeTo(GameObject.Find("peaple" + playerPosInScene + "bonus"),iTween.Hash("alpha",0,"time",0.01));
		 iTween.FadeTo(GameObject.Find("peaple" + playerPosInScene + "1234"),iTween.Hash("alpha",0,"time",0.01));
		 iTween.FadeTo(GameObject.Find("peaple" + playerPosInScene + "star"),iTween.Hash("alpha",0,"time",0.01));
		
		int pl = 1;
		// The loop covers every seat including the winner, so the winner's labels are reset and
		// faded in with the rest.
		for (pl = 1;pl <= playerCount;pl ++){
			//動畫完後才顯示其他玩家大頭


			iTween.FadeTo(GameObject.Find("peaple" + pl + "player"), iTween.Hash("alpha", 0, "time",0));
			// Instant fades set every label to zero before the delayed fade-ins below are queued.
			iTween.FadeTo(GameObject.Find("peaple" + pl + "scoreall"), iTween.Hash("alpha", 0, "time",0));
			iTween.FadeTo(GameObject.Find("peaple" + pl + "scoreround"), iTween.Hash("alpha", 0, "time",0));
			iTween.FadeTo(GameObject.Find("peaple" + pl + "bonus"), iTween.Hash("alpha", 0, "time",0));
			iTween.FadeTo(GameObject.Find("peaple" + pl + "1234"), iTween.Hash("alpha", 0, "time",0));
			iTween.FadeTo(GameObject.Find("peaple" + pl + "star"), iTween.Hash("alpha", 0, "time",0));

			
			
			// When this fade starts at 3.8 s, it calls showOtherHead with the seat number as a
			// string, enabling that seat's head and labels as the name fades in.
			iTween.FadeTo(GameObject.Find("peaple" + pl + "player"), iTween.Hash("alpha", 1, "time",0.5, 
				"delay",3.8, "onstart", "showOtherHead", 
				"onstarttarget", this.gameObject, 
				"onstartparams", pl.ToString()));
			
			// The star slides to x=3.298907 at 6 s, and its onstart calls showOtherHead again for
			// the same seat.
			iTween.MoveTo(GameObject.Find("peaple" + pl + "star"), iTween.Hash("x", 3.298907, 
			                                                                 "time",0.2, "delay",6, "easetype", "linear", 
			                                                                 "onstart", "showOtherHead", 
			                                                                 "onstarttarget", this.gameObject, 
			                                                                 "onstartparams", pl.ToString()));
			
			iTween.FadeTo(GameObject.Find("peaple" + pl + "star"), iTween.Hash("alpha", 1, "time",0));
			
			
			// Score, average, bonus and rank fade in at 4, 4.2, 4.4 and 4.6 s, each 0.2 s after
			// the last.
			iTween.FadeTo(GameObject.Find("peaple" + pl + "scoreall"), iTween.Hash("alpha", 1, "time",0.5, "delay",4));
			
			iTween.FadeTo(GameObject.Find("peaple" + pl + "scoreround"), iTween.Hash("alpha", 1, "time",0.5, "delay",4.2));
			
			iTween.FadeTo(GameObject.Find("peaple" + pl + "bonus"), iTween.Hash("alpha", 1, "time",0.5, "delay",4.4));
			
			iTween.FadeTo(GameObject.Find("peaple" + pl + "1234"), iTween.Hash("alpha", 1, "time",0.5, "delay",4.6));
		}
		
	}
	
	/// <summary>
	/// Enables the head and five label renderers for seat i; the star renderer is left as it is.
	/// </summary>
	public virtual void showOtherHead ( string i){
		(GameObject.Find("peaple" + i + "player").transform).GetComponent<Renderer>().enabled=	true;
		(GameObject.Find("peaple" + i + "scoreall").transform).GetComponent<Renderer>().enabled=	true;
		(GameObject.Find("peaple" + i + "scoreround").transform).GetComponent<Renderer>().enabled=	true;
		(GameObject.Find("peaple" + i + "bonus").transform).GetComponent<Renderer>().enabled=	true;
		(GameObject.Find("peaple" + i + "1234").transform).GetComponent<Renderer>().enabled=	true;
		
		(GameObject.Find("peaple" + i).transform).GetComponent<Renderer>().enabled=	true;
	}
	
	
	/// <summary>
	/// The clip is set before Play so the matching sound starts on the shared AudioSource.
	/// </summary>
	public virtual void gameoversound (){
		(this.gameObject.GetComponent<AudioSource>() as AudioSource).clip=	goverAudio;
		(this.gameObject.GetComponent<AudioSource>() as AudioSource).Play();
	}
	
	public virtual void scoresound (){
		(this.gameObject.GetComponent<AudioSource>() as AudioSource).clip=	scoreAudio;
		(this.gameObject.GetComponent<AudioSource>() as AudioSource).Play();
	}
	
	public virtual void Main (){
	
	}
}
