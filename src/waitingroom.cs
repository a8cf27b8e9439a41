/*
 * Runs the pre-game lobby panel. The player with ID 1 acts as host and broadcasts each slot's
 * player ID, team and character through PUN RPCs, and every client stores them in three four-slot
 * arrays indexed by slot. Member nodes are rebuilt from those arrays on join, leave and game
 * start: the host does it directly, other clients when the RPC for the last slot arrives. When the
 * host starts with two or more players, it closes the room, draws a team layout and distinct
 * characters, and sends them with the stage number. After waittime seconds every client loads the
 * battle scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;//シーン管理に必要なやつ
using System.Linq;
public class waitingroom : MonoBehaviour {

	[SerializeField] 
	public Text joinedMembersText = null;
	public GameObject leftButtonObj;
	public GameObject gamestartButtonObj;
	public GameObject hostleaveMessage;
	public GameObject gamestartText;//ゲームスタート直前に表示する画像
	public AudioClip joinroomSE;
	public AudioClip cancelSE;
	public AudioClip gamestartSE;
	[SerializeField]
	private RectTransform prefab = null;
	/// <summary>
	/// PhotonView on this object, set in Start; every RPC in this class goes through it.
	/// </summary>
	PhotonView PV;




	//参加者名簿に追加する時につかう*******
	int[] playerIDbase = new int[4];
	/// <summary>
	/// Team per slot, 1 to 4 once gamestart fills it; 0 until then, so RPCs sent before the game
	/// starts carry team 0.
	/// </summary>
	int[] teamwake =new int[4];//各プレイヤーのチーム。
	/// <summary>
	/// Character per slot, 1 to 4 after charawakeTable, 0 before.
	/// </summary>
	int[] charawake = new int[4];//キャラクター番号
	int teamID=0;//wakeっていうのは区別、見分けるっていう意味
	int charaID=0;
	int teamIDtableNo=0;//チーム分けのパターン。何通りかある。口紙で。
	int charaIDtableNo =0;//キャラクター被りなし、参照するtableのナンバー
				   //********

	bool gamestartFlag = false;
	/// <summary>
	/// Counted down in Update only after gamestartFlag is set; the scene change is sent once it
	/// drops below zero.
	/// </summary>
	public float waittime = 3f;//ゲームスタート画像を表示してからどれだけゲームが始まるまで待つか。




	// Use this for initialization
	void OnEnable () {
		Debug.Log("waitingのOnEnable");
		hostleaveMessage.SetActive(false);


	}

	void Start () {
		PV = GetComponent<PhotonView>();
	}

	void OnJoinedRoom()
	{
		RoomRefresh();
		Debug.Log("入室した際に呼ばれるOnJoinedRoom");
	}

	public void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		GetComponent<AudioSource>().PlayOneShot(joinroomSE);

		RoomRefresh();
		Debug.Log(player.name + " is joined.");
		// Only the player with ID 1 gets the start button.
		if(PhotonNetwork.player.ID==1){
			gamestartButtonObj.SetActive(true);
			Debug.Log("スイッチ・オン");
		}
	}

	public void RoomRefresh(){
		// Other players send nothing and wait for the host's teamwakeRPC calls.
		if(PhotonNetwork.player.ID==1)
		{
			for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
			Debug.Log(i.ToString() + " : " + PhotonNetwork.playerList[i].name
			          + " ID = " + PhotonNetwork.playerList[i].ID);

			Debug.Log("チーム分け ; " + teamwake[0] +teamwake[1] +teamwake[2] +teamwake[3]);
			// The slot index i travels with the data, so each receiver writes into the same slot
			// of its own arrays as the host.
			PV.RPC ("teamwakeRPC", PhotonTargets.All,i,PhotonNetwork.playerList[i].ID,teamwake[i],charawake[i] );
			}
			Debug.Log("部屋の内部を更新");
			// teamwakeRPC skips its rebuild for ID 1, so the host redraws its list here.
			UpdateMemberList();

		}		
	}

	// 退出時
	public void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		Debug.Log(player.name + " is left.");
		RoomRefresh();
		// RoomRefresh does nothing on players other than ID 1, so this call redraws their list
		// from the slots they last received.
		UpdateMemberList();
	}

	public void UpdateMemberList() {
		// UIを再描画
		int count=0;

		 // Destroy is deferred to the end of the frame, so the old nodes can be removed while the
		 // loop walks the children.
		 foreach (Transform child in transform){
			if( child.tag == "node" ){
				Destroy( child.gameObject );
				Debug.Log("ノードを削除");
				Debug.Log ("Child["+count+"]:"+child.name);
				count+=1;
			}
         }


		// p rises with i, so slot i is labelled with the player whose ID the host put in
		// playerIDbase[i].
		int p = 0;//そのプレイヤーのIDが配列の何番目にあるか
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
			RectTransform rt = Instantiate<RectTransform>(prefab);
			rt.SetParent(this.transform, false);

			// Slots 0 and 1 form the top row and slots 2 and 3 the bottom row of a 2×2 grid.
			switch (i) {
				case 0:
					rt.transform.position=new Vector3(240,428,0);
				break;
				case 1:
					rt.transform.position=new Vector3(720,428,0);
				break;
				case 2:
					rt.transform.position=new Vector3(240,212,0);
				break;
				case 3:
					rt.transform.position=new Vector3(720,212,0);
				break;
			}
			

			Text name = rt.GetComponentInChildren<Text>();
			// A player with ID -1 gets a label built from a fixed "1 : " prefix and the field
			// charaID, which this class never assigns, so it shows 0.
			if (PhotonNetwork.playerList[i].ID == -1) {
				name.text = "1 : " + PhotonNetwork.playerList[i].name + " : " + charaID.ToString();
			} else {
				//p =IDの配列口ナンバー
				int num=0;
				string s="";	
				// Looks up the name whose ID matches the host-sent playerIDbase[p], so the labels
				// follow the host's slot order. A slot whose player has left stays blank until the
				// host's slots arrive again.
				while (num < PhotonNetwork.playerList.Length) {//参加者一人ひとりの名前を読みだす
					if(playerIDbase[p] == PhotonNetwork.playerList[num].ID) {
						s =(PhotonNetwork.playerList[num].name).ToString();
						Debug.Log(s);
						break;
					}
					num+=1;
				}

				name.text =  s;
			}

			// The node reads these values each frame to set its colour and portrait.
			rt.GetComponent<waitingroomNodeScr>().teamID = teamwake[i];
			rt.GetComponent<waitingroomNodeScr>().charaID = charawake[i];
			p+=1;

		}
		Debug.Log("ノードの更新");
	}

	void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{

		Debug.Log("ホストが切り替わった");
		//もしかしたらこのシーンのOnMasterClientSwitchedを書いてない場合、
		//親がゲームスタート待ちで操作できなくなるかも
		int count=0;

		 // The old member nodes are cleared, and leaving or starting is disabled while the
		 // host-left message shows.
		 foreach (Transform child in transform){
			if( child.tag == "node" ){
				Destroy( child.gameObject );
				Debug.Log("ノードを削除");
				Debug.Log ("Child["+count+"]:"+child.name);
				count+=1;
			}
         }
		leftButtonObj.SetActive(false);
		gamestartButtonObj.SetActive(false);
		hostleaveMessage.SetActive(true);
	}

	/// <summary>
	/// Clicked by the player to leave: resets the shared team and character numbers, so Update
	/// stops hiding the buttons next time, then hides the panel and leaves the room.
	/// </summary>
	public void leftButton() {	

		GetComponent<AudioSource>().PlayOneShot(cancelSE);

		foreach (Transform child in this.transform) {
			Debug.Log(child.gameObject.tag);
			if (child.gameObject.tag == "node") {
				GameObject.Destroy(child.gameObject);
			}
		}
		variableManage.myTeamID = 0;
		variableManage.characterNo = 0;
		this.gameObject.transform.gameObject.SetActive(false);
		PhotonNetwork.LeaveRoom();
	}

	/// <summary>
	/// Same teardown as leftButton, without the cancel sound, and it also hides the host-left
	/// message.
	/// </summary>
	public void leaveRoom() {//強制退室。ホストが退室した時。
		hostleaveMessage.SetActive(false);

		foreach (Transform child in this.transform) {
			Debug.Log(child.gameObject.tag);
			if (child.gameObject.tag == "node") {
				GameObject.Destroy(child.gameObject);
			}
		}
		variableManage.myTeamID = 0;
		variableManage.characterNo = 0;
		this.gameObject.transform.gameObject.SetActive(false);
		PhotonNetwork.LeaveRoom();
	}


	public void gamestart() {




		// With one player the start request does nothing.
		if(PhotonNetwork.playerList.Length == 1) { 
		}
		else {//人数が2人以上

			// Closing and hiding the room keeps new players out during the countdown.
			PhotonNetwork.room.open = false;
			PhotonNetwork.room.visible = false;
			gamestartButtonObj.SetActive(false);
			gamestartFlag=true; 
			PhotonPlayer[] pp=PhotonNetwork.playerList;

			//tableNoはplayerList.lengthで分岐させる。
			//playerList.lengthが　１，２，４




			teamIDtableNo=Random.RandomRange(0,6);//チーム分け
			// The int overload of RandomRange excludes the maximum, so the layout number is 0 to
			// 5, matching the six cases in teamIDtable.
			teamIDtable(teamIDtableNo);
			Debug.Log(teamIDtableNo +" : "+ teamwake);


			charawakeTable();//キャラ被り番号。
			for (int j = 0; j < pp.Length; j++) {
			Debug.Log(j.ToString() + " : " + pp[j].name + " ID = " + pp[j].ID);

			Debug.Log("チーム分け ; " + teamwake[0] +teamwake[1] +teamwake[2] +teamwake[3]);
			// The host's stageNo goes with every slot, so all clients end up with the same stage.
			PV.RPC ("teamwakeRPC2", PhotonTargets.All,j,pp[j].ID,teamwake[j],charawake[j],variableManage.stageNo );
			}


			// The host redraws here; other clients redraw when the RPC for the last slot arrives.
			UpdateMemberList();

	

		}
	}


	/// <summary>
	/// Draws a distinct character from 1 to 4 for each of the four slots by redrawing on any clash.
	/// For slot i it compares against every earlier slot j; a clash redraws slot i and restarts j
	/// at 0, and j reaching i means no clash, so i moves on. Example: slot 0 draws 3 and is kept at
	/// once; slot 1 draws 3, clashes with slot 0 and redraws 2, then j reaches 1 and slot 1 is
	/// kept. With four slots and four values, the result is an ordering of 1, 2, 3 and 4. All four
	/// slots are filled whatever the player count.
	/// </summary>
	void charawakeTable () {//キャラかぶり防止のための関数。

		charawake = new int[4];

		int i = 0;
		int j = 0;
		 while (true) {

			if(i==4){
				break;
			}

			charawake[i] = Random.RandomRange(1,5);//一人目のキャラをーまず、決める。

			while (true) {

				if( j==i ) {
					j=0;
					i+=1;//条件を満たしているので、次のやつに移動して、再度他の人とかぶってないか検討する
					break;
				}

				if( charawake[j] == charawake[i]) {
					charawake[i] = Random.RandomRange(1,5);
					j =0;
				}
				else {
					j+=1;
				}
			}
		}

	}//charawakeTable


	/// <summary>
	/// Two players always get teams 1 and 2. Otherwise, a stageNo below 2 uses the 2-vs-2 layout
	/// chosen by i, and any higher stage gives each slot its own team 1 to 4. i only matters in the
	/// middle case.
	/// </summary>
	void teamIDtable( int i) {
		//土台に入る4つの数字の決定 = teamwakeに入る

		if(PhotonNetwork.playerList.Length==2 ) { 
			teamwake= new int[]{1,2,1,2 };
		}

		else if ( variableManage.stageNo < 2){
			switch (i)
			{
				case 0 :
				teamwake= new int[]{1,1,2,2 };
				break;
				case 1 :
				teamwake= new int[]{1,2,2,1 };
				break;
				case 2 : 
				teamwake= new int[]{2,2,1,1 };
				break;
				case 3 : 
				teamwake= new int[]{1,2,1,2 };
				break;
				case 4 : 
				teamwake= new int[]{2,1,2,1 };
				break;
				case 5 : 
				teamwake= new int[]{2,1,1,2 };
				break;
			}

		} else if (variableManage.stageNo >= 2) {
			teamwake= new int[]{1,2,3,4 };
		}

	}//teamIDtable

	/// <summary>
	/// Rebuilds the nodes like UpdateMemberList, but labels them from playerList order with "ID :
	/// player" instead of matching the host's playerIDbase.
	/// </summary>
	public void startRPCNodeRefresh(){
//nodeの全削除
			int count=0;

			foreach (Transform child in transform){
			if( child.tag == "node" ){
				Destroy( child.gameObject );
				Debug.Log("ノードを削除");
				Debug.Log ("Child["+count+"]:"+child.name);
				count+=1;
			}
          }
		int p = 0;//そのプレイヤーのIDが配列の何番目にあるか
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
			RectTransform rt = Instantiate<RectTransform>(prefab);
			rt.SetParent(this.transform, false);

			switch (i) {
				case 0:
					rt.transform.position=new Vector3(240,428,0);
				break;
				case 1:
					rt.transform.position=new Vector3(720,428,0);
				break;
				case 2:
					rt.transform.position=new Vector3(240,212,0);
				break;
				case 3:
					rt.transform.position=new Vector3(720,212,0);
				break;
			}
			

			Text name = rt.GetComponentInChildren<Text>();
			if (PhotonNetwork.playerList[i].ID == -1) {
				name.text = PhotonNetwork.playerList[i].name +" : "+ charaID.ToString();
			} else {
				name.text = PhotonNetwork.playerList[i].ID.ToString() +" : "+ PhotonNetwork.playerList[i].ToString();
			}
				rt.GetComponent<waitingroomNodeScr>().teamID = teamwake[i];
				rt.GetComponent<waitingroomNodeScr>().charaID = charawake[i];
				p+=1;

		}

	}//startRPCNodeRefresh




	// Update is called once per frame
	void Update () {


		//メイン
		if (gamestartFlag) {

			// Counts down only after gamestart set the flag on the host.
			waittime-=Time.deltaTime;
			if( waittime<0 ){
				PV.RPC ("scenechangeRPC",PhotonTargets.All);
				return;
			}

		}

			// Shows this client's character number and team as received by RPC.
			joinedMembersText.text =  variableManage.characterNo+" "+variableManage.myTeamID ;	//キャラ番号とチームIDを表示

		// A non-zero team only arrives through the RPCs after gamestart, so from then on the
		// buttons stay hidden.
		if (variableManage.myTeamID != 0) {
			leftButtonObj.SetActive(false);
			gamestartButtonObj.SetActive(false);
		}
	}//update







	//RPC***********************************************************
	[PunRPC]
	void teamwakeRPC(int count,int playerID,int teamID,int charaNo) {

		// Slots outside the four-element arrays are ignored, so lobbies with more than four
		// players only fill the first four slots.
		if (count < 0 || count >= playerIDbase.Length || count >= teamwake.Length || count >= charawake.Length) {
			return;
		}

		//プレイヤーIDの配列とキャラ番号
		//どのプレイヤーがどのキャラか
		if(PhotonNetwork.player.ID==playerID) {
			variableManage.myTeamID=teamID;
			variableManage.characterNo=charaNo;
		}
		playerIDbase[count]=playerID;
		teamwake[count]=teamID;
		charawake[count]=charaNo;

		//RoomRefreshでやってること
		//ホストがプレイヤー名、キャラ、チームの配列を持ってきて、
		//配列の長さ分ノード作って。つけるやつね
		if(PhotonNetwork.playerList.Length-1==count&&PhotonNetwork.player.ID!=1){
			Debug.Log(PhotonNetwork.player.ID);
			UpdateMemberList();
			Debug.Log("RPCからのアップデートメンバーリスト");
		}
		Debug.Log("RPC実行");
	}//teamwakeRPC

	[PunRPC]
	void teamwakeRPC2(int count,int playerID,int teamID,int charaNo,int stageNo) {//タイプ２はゲーム開始時に使う 
	//どこかのプレイヤーがゲームスタートを押したときに送られるRPC。
	//初期配列の生成はゲームスタートを押したらっってこと
	//押されてから、RPCで　キャラテーブルとチームテーブルをさっき押した人以外に送る
	//variableManageにいれる
	//玄関で表示するプレイヤーリストを更新する

		if (count < 0 || count >= playerIDbase.Length || count >= teamwake.Length || count >= charawake.Length) {
			return;
		}

		// Plays once for each slot RPC received.
		GetComponent<AudioSource>().PlayOneShot(gamestartSE);		

		if(PhotonNetwork.player.ID==playerID) {//変数を受け取る。
			variableManage.myTeamID=teamID;
			variableManage.characterNo=charaNo;
			// The stage number is stored only by the matching player, in the same block as team
			// and character.
			variableManage.stageNo = stageNo;
		}
		playerIDbase[count]=playerID;
		teamwake[count]=teamID;
		charawake[count]=charaNo;

		//RoomRefreshでやってること
		//ホストがプレイヤー名、キャラ、チームの配列を持ってきて、
		//配列の長さ分ノード作って。つけるやつね
		if(PhotonNetwork.playerList.Length-1==count&&PhotonNetwork.player.ID!=1){
			Debug.Log(PhotonNetwork.player.ID);
			UpdateMemberList();
			Debug.Log("RPCからのアップデートメンバーリスト");
		}

		// Shows the start image on every client for the countdown.
		gamestartText.SetActive(true);
		Debug.Log("RPC実行");

	}//teamwakeRPC2

	[PunRPC]
	void scenechangeRPC() {
		// Each client loads the battle scene itself when the RPC arrives.
		SceneManager.LoadScene("battle");
	}//scenechangeRPC




}
